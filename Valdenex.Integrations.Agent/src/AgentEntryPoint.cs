/*
 * Runs the agent as one long-lived background task. The static constructor sets up telemetry
 * interception and log4net once, before any instance is used. Start then launches a task that arms
 * the hourly self-update timer, builds the container, runs setup, and starts the remote-execution,
 * file-operation and cleanup agents plus the heartbeat. Every one of these shares the single
 * static cancellation source, so Stop cancelling it releases the waits in Start and StartAgents
 * and signals each agent's token. The heartbeat's callback calls Stop and then kills the process,
 * which lets the agent end itself from inside.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Valdenex.Integrations.Agent.Agents;
using Valdenex.Integrations.Agent.Setup;
using Kjs.AppLife.Update.Controller;
using log4net;
using Microsoft.ApplicationInsights;
using SimpleInjector;

namespace Valdenex.Integrations.Agent
{
    public class AgentEntryPoint
    {
        /// <summary>
        /// Uses the same logger name as the operation and timer classes, so all their output goes
        /// to one log4net logger.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");

        private static readonly IConfiguration m_Configuration = new Configuration();
        /// <summary>
        /// This field is static, so every AgentEntryPoint instance shares it. A
        /// CancellationTokenSource cannot be reset, so once Stop has run, the token stays cancelled
        /// for the rest of the process.
        /// </summary>
        private static readonly CancellationTokenSource m_CancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Telemetry is configured before logging. The log4net config is read from the application
        /// base directory rather than the current directory.
        /// </summary>
        static AgentEntryPoint()
        {
            ConfigureTelemetryInterception();
            log4net.Config.XmlConfigurator.Configure(new System.IO.FileInfo(System.IO.Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "ServiceHost.Log4Net.config")));
        }

        /// <summary>
        /// Both this field and the next stay null when StartUpdateController returns early, which
        /// is why Stop uses a null-conditional call.
        /// </summary>
        private TimedIntervalActionWithReEntrantLock m_TimedIntervalActionWithReEntrantLock;
        private UpdateController m_UpdateController;

        /// <summary>
        /// The returned task completes only after cancellation. Because the token is also passed to
        /// Task.Run, the body never runs if the token is already cancelled.
        /// </summary>
        public Task Start()
        {
            Logger.Info("AgentEntryPoint => Starting...");
            return Task.Run(() =>
            {
                StartUpdateController();
                StartAgents();
                Logger.Info("AgentEntryPoint => Start completed.");
                // This line is reached only after StartAgents returns, and StartAgents itself
                // blocks until the token is cancelled. So this wait normally completes at once.
                WaitHandle.WaitAll(new[] { m_CancellationTokenSource.Token.WaitHandle });
                Logger.Info("AgentEntryPoint => Stopped.");
            }, m_CancellationTokenSource.Token);
        }

        /// <summary>
        /// The first update check runs 15 seconds after start and then every hour. The 1-second
        /// reentrant timeout means a tick gives up if the previous check still holds the lock.
        /// </summary>
        private void StartUpdateController()
        {
            // A build carrying exactly this assembly version skips self-updating entirely, leaving
            // the timer and the controller null.
            if (GetType().Assembly.GetName().Version == new Version(1111, 1, 11111, 1))
            {
                Logger.Warn("Skipping updates when run from Visual Studio!");
                return;
            }

            Logger.Info("Starting update watcher. Agent will check for updates every hour. Application will update automatically when a new update is available. First check in 15 seconds.");
            // The timer is created here but only started at the end of this method, after
            // m_UpdateController has been assigned, so the callback never sees a null controller.
            m_TimedIntervalActionWithReEntrantLock = new TimedIntervalActionWithReEntrantLock(
                delayedStart: new TimeSpan(0, 0, 15),
                interval: new TimeSpan(1, 0, 0),
                reentrantTimeout: new TimeSpan(0, 0, 1),
                onTimerElapsedAction: OnRefreshTimerElapsed
            );

            // The update location comes from GetUpdateLocation: a non-blank override.config entry
            // wins, otherwise the app setting is used. Version comparison uses the host assembly's
            // version.
            m_UpdateController = new UpdateController()
            {
                ApplicationId = new Guid("00000000-0000-0000-0000-000000000000"),
                PublicKeyToken = "<RSAKeyValue><Modulus>78fr64BsiUVFAX7T/DCemDhkh9oIarSUIzceLeiefsvZYGUpHY96m+kY5hVNXHO12UZVVXhdaRrEYwStRRlXnSN1Hk1gSReErL/D78T8M2LzpmHnSdIkv60IdWKC2ba3Kt8kMweMCxXpVa6It0oSnki6slzAdNhNnU/tkL1PdV0=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>",
                UpdateLocation = GetUpdateLocation(),
                UseHostAssemblyVersion = true,
                ElevationType = UpdateElevationType.ElevateForService
            };

            m_TimedIntervalActionWithReEntrantLock.Start();
        }

        /// <summary>
        /// Runs on a timer thread while holding the timer's semaphore. It checks, downloads and
        /// applies in that order, and each step uses CurrentUpdate, which the check fills. Any
        /// exception is logged with full details and swallowed, so the next hourly tick still runs.
        /// </summary>
        private void OnRefreshTimerElapsed()
        {
            try
            {
                Logger.Info("Checking for updates...");
                if (!m_UpdateController.CheckForUpdate())
                {
                    Logger.Info("No updates found.");
                    return;
                }

                Logger.Info($"Downloading update ({m_UpdateController.CurrentUpdate.Version})...");
                m_UpdateController.DownloadUpdate();

                Logger.Info($"Applying update to version {m_UpdateController.CurrentUpdate.Version}...");
                m_UpdateController.ApplyUpdate(ApplyUpdateOptions.NoRestart);
            }
            catch (Exception exception)
            {
                Logger.Error($"Update failed. Details: {exception}");
            }
        }

        /// <summary>
        /// The order matters here. The container comes first, then setup, which ensures the data
        /// folder and agent.id exist, and only then are the agents started. The catch block also
        /// reads agent.id through GetAgentId.
        /// </summary>
        private void StartAgents()
        {
            Logger.Info($"Valdenex Plenario Integration Agent - {typeof(AgentEntryPoint).Assembly.GetName().Version}");
            Logger.Info("=============================================================");
            Logger.Info("Setting up environment...");

            Logger.Info("Creating container...");
            var container = ApplicationRegistry.Register(m_Configuration);
            // Adds the version to the telemetry client's context properties, so telemetry sent
            // through this client carries it.
            container.GetInstance<TelemetryClient>().Context.Properties.Add("ApplicationVersion", typeof(AgentEntryPoint).Assembly.GetName().Version.ToString());
            // Called without arguments, so the install path runs on every start.
            container.GetInstance<ISetupService>().Execute();

            try
            {
                // The heart is disposed when this block exits, after cancellation.
                // ApplicationRegistry suppresses the disposable-transient warning because of this
                // using.
                using (var heart = container.GetInstance<IHeart>())
                {
                    Logger.Info($"Starting integration service agents...");
                    // All three agents receive the shared token and are started before the first
                    // heartbeat is sent.
                    container.GetInstance<IRemoteExecutionAgent>()
                        .Start(m_CancellationTokenSource.Token);
                    container.GetInstance<IRemoteFileOperationAgent>()
                        .Start(m_CancellationTokenSource.Token);
                    container.GetInstance<ICleanupAgent>()
                        .Start(m_CancellationTokenSource.Token);

                    Logger.Info($"Sending initial heart beat...");
                    // If the heart invokes this callback, Stop cancels first so the waits release,
                    // and then the process is killed outright.
                    heart.Start(m_CancellationTokenSource.Token, () =>
                    {
                        Stop();
                        System.Diagnostics.Process.GetCurrentProcess().Kill(); 
                     });

                    // Keeps the using scope, and with it the heart, alive until Stop cancels the
                    // token.
                    WaitHandle.WaitAll(new[] { m_CancellationTokenSource.Token.WaitHandle });
                }
            }
            catch (Exception exception)
            {
                Console.ForegroundColor = ConsoleColor.DarkRed;
                Logger.Error($"FATAL: {exception}");
                Logger.Error("Please restart the agent!");
                container.GetInstance<TelemetryClient>().TrackException(exception, new System.Collections.Generic.Dictionary<string, string> { { "tenantId", m_Configuration.GetAgentId() } });
                throw;
            }
        }

        /// <summary>
        /// Stop can be called by the launcher or by the heartbeat callback. Cancelling first
        /// releases both waits. Disposing the timer can take up to 30 seconds while its callback
        /// finishes. Setting the field to null makes a second Stop skip the dispose.
        /// </summary>
        public void Stop()
        {
            m_CancellationTokenSource.Cancel();
            m_TimedIntervalActionWithReEntrantLock?.Dispose();
            m_TimedIntervalActionWithReEntrantLock = null;
            Logger.Info("Agent is stopped.");
        }
        /// <summary>
        /// Runs once from the static constructor, before the container builds the registrations
        /// that use telemetry interception.
        /// </summary>
        private static void ConfigureTelemetryInterception()
        {
            Common.Telemetry.Configuration.Configure(new Common.Telemetry.TelemetryConfigurationItem()
            {
                BaseUri = "https://integrationagent.prod.example/",
                DefaultTelemetryProperties =
                {
               { "uninstall", "uninstall" },
               { "markerFileName", "markerFileName" },
               { "remoteExecutionMarkerFile", "remoteExecutionMarkerFile" },
                }
            });
        }
        /// <summary>
        /// override.config is looked up by a relative path, so it is resolved against the process's
        /// current directory. If the file is missing, or its UpdateLocation is blank or whitespace,
        /// the UpdateLocation app setting is used.
        /// </summary>
        private string GetUpdateLocation()
        {
            if (System.IO.File.Exists("override.config"))
            {
                var updateLocation = GetItem("UpdateLocation");

                if (!string.IsNullOrWhiteSpace(updateLocation))
                {
                    return updateLocation;
                }
            }

            return ConfigurationManager.AppSettings.Get("UpdateLocation");
        }
        /// <summary>
        /// The whole file is parsed, and the first configuration element anywhere in it is used.
        /// That element's direct child named itemName supplies the value. For example,
        /// &lt;configuration&gt;&lt;UpdateLocation&gt;X&lt;/UpdateLocation&gt;&lt;/configuration&gt;
        /// gives "X". A missing child or a missing configuration element gives an empty string.
        /// </summary>
        private string GetItem(string itemName)
        {
            var elements = from item in System.Xml.Linq.XDocument.Parse(System.IO.File.ReadAllText("override.config")).Descendants("configuration")
                           select new { itemValue = item.Element(itemName)?.Value ?? string.Empty };

            if (!elements.Any())
            {
                return string.Empty;
            }

            return elements.First().itemValue;
        }
    }
}
