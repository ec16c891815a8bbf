/*
 * Runs as a helper process that either opens Interactor windows or queries the service catalog,
 * chosen by a numeric Mode argument. Main reads its settings from the command line and, except in
 * Referral mode, from a JSON file that it then deletes. It starts the chosen work on a thread-pool
 * task and polls a static shutdown flag on the main thread. Errors in those tasks call
 * RequestShutdown, which sets the flag. Main then disposes the proxy and returns 0, or returns 500
 * if setup throws.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Valdenex.Interactor.Proxy.Lab;
using Valdenex.Interactor.Proxy.Referral;
using log4net;
using log4net.Config;
using Newtonsoft.Json;

namespace Valdenex.Interactor.Proxy
{
    internal class Program
    {
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.Interactor.Proxy.Logger");
        private static bool m_ShutdownRequested;

        private static int Main(string[] args)
        {
            // Only the count is checked here. This throw happens before logging is configured and
            // outside the try, so it is not logged and Main does not return 500.
            if (args.Length < 3)
            {
                throw new ArgumentException("Must contain 3 arguments!");
            }

            XmlConfigurator.Configure(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "ServiceHost.Log4Net.config")));
            Logger.Info("Starting proxy...");
            try
            {
                InteractorParameters parameters = null;
                // Mode is required: a missing or non-numeric value makes int.Parse throw, which is
                // logged as a crash with exit code 500.
                var mode = int.Parse(CommandLineParser.GetArgumentValue(args, "Mode"));

                if (mode != (int) Modes.Referral)
                {
                    var parametersFile = CommandLineParser.GetArgumentValue(args, "FilePath");
                    parameters = JsonConvert.DeserializeObject<InteractorParameters>(File.ReadAllText(parametersFile));
                    try
                    {
                        // The parameters file is removed once it has been read; a failed delete is
                        // only logged, so the run continues.
                        File.Delete(parametersFile);
                    }
                    catch (Exception e)
                    {
                        Logger.Error(e);
                    }
                }

                var installFolder = CommandLineParser.GetArgumentValue(args, "InstallFolder");

                Logger.Info($"InstallFolder: {installFolder}. Mode: {mode}");

                InteractorProxy proxy = null;
                switch (mode)
                {
                    case (int) Modes.Lab:
                        Task.Run(() =>
                        {
                            try
                            {
                                proxy = new InteractorProxy(Logger, installFolder);
                                proxy.ShowSoltarelInteractor(parameters);
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e);
                                RequestShutdown();
                            }
                        });
                        break;
                    case (int) Modes.Referral:
                        Task.Run(() =>
                        {
                            try
                            {
                                proxy = new InteractorProxy(Logger, installFolder);
                                proxy.ShowReferralForm();
                            }
                            catch (Exception e)
                            {
                                Logger.Error(e);
                                RequestShutdown();
                            }
                        });
                        break;
                    case (int) Modes.ShowMedicalService:
                        // A blank diagnosis code sets the flag directly, so the wait loop below
                        // exits at once and nothing is queried. This mode relies on parameters
                        // having been read from the file.
                        if (string.IsNullOrWhiteSpace(parameters.DiagnosisCode))
                        {
                            m_ShutdownRequested = true;
                            break;
                        }
                        Task.Run(() =>
                        {
                            try
                            {

                                var interactorReferralProxy = new InteractorReferralProxy(installFolder);
                                interactorReferralProxy.GetMedicalServiceV1ByDiagnosisCode(
                                    parameters.DiagnosisCode, parameters.Patient.JournalId);

                            }
                            catch (Exception e)
                            {
                                Logger.Error(e);
                                RequestShutdown();
                            }
                        });
                        break;
                }


                // Polls every 500 ms. With an unrecognised mode no task starts, so the loop keeps
                // waiting until something calls RequestShutdown.
                while (!m_ShutdownRequested)
                {
                    Task.Delay(500).Wait();
                }

                // proxy stays null in ShowMedicalService mode or when construction failed, hence
                // the null-conditional.
                proxy?.Dispose();
            }
            catch (Exception e)
            {
                Logger.Error("crash!", e);
                return 500;
            }
            return 0;
        }

        internal static void RequestShutdown()
        {
            Logger.Info("==> Shutdown requested. Terminating process!");
            m_ShutdownRequested = true;
        }
    }
}
