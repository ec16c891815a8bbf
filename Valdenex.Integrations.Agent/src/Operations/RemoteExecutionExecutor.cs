using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Integrations.Agent.Extensions;
using Valdenex.Integrations.Legacy.Common.Entities;
using log4net;
using Newtonsoft.Json;

namespace Valdenex.Integrations.Agent.Operations
{
    /// <summary>
    /// Runs the requested program with its arguments. The optional input file is written first
    /// (a relative name lands in the data folder) and removed once the program has exited. The
    /// result carries the exit code when the request waits for the exit, else 0 once started.
    /// </summary>
    public class RemoteExecutionExecutor : CommandExecutorBase, IRemoteExecutionExecutor
    {
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");
        private readonly IConfiguration m_Configuration;

        public RemoteExecutionExecutor(IConfiguration configuration)
            : base("*.exe.json")
        {
            m_Configuration = configuration;
        }

        [DependencyTelemetry(DependencyType = DepenencyType.ExternalLibrary, Target = "Process/Start")]
        public override void Execute(string remoteExecutionMarkerFile, CancellationToken cancellationToken)
        {
            var operation = JsonConvert.DeserializeObject<RemoteExecution>(remoteExecutionMarkerFile.RetryableReadAllText(10));
            try
            {
                operation.FilePath = FileHelpers.ExpandEnvironmentVariables(operation.FilePath);
                var inputFile = WriteInputFile(operation.ParameterFile);

                Logger.Info($"{operation.Id}\t Executing {operation.FilePath} {operation.Parameters}...");
                var process = Process.Start(new ProcessStartInfo(operation.FilePath, operation.Parameters ?? string.Empty)
                {
                    UseShellExecute = false,
                    WorkingDirectory = m_Configuration.GetDataFolder()
                });

                if (operation.WaitForExit)
                {
                    process.WaitForExit();
                    operation.Result = new RemoteExecutionResult(process.ExitCode);
                    RemoveInputFile(operation, inputFile);
                }
                else
                {
                    operation.Result = new RemoteExecutionResult(0);
                    Task.Run(() =>
                    {
                        process.WaitForExit();
                        RemoveInputFile(operation, inputFile);
                    });
                }
                Logger.Info($"{operation.Id}\t => Success = {operation.Result.IsSuccess}, exit code {operation.Result.ExitCode}.");
            }
            catch (Exception exception)
            {
                operation.Result = new RemoteExecutionResult(exception);
                Logger.Error($"{operation.Id}\t Execution failed. Details: {exception}");
                throw;
            }
            finally
            {
                FileHelpers.PublishResult(remoteExecutionMarkerFile + "res", JsonConvert.SerializeObject(operation));

                if (!FileHelpers.SafeDelete(remoteExecutionMarkerFile, cancellationToken))
                {
                    Logger.Error($"Failed to delete file: {remoteExecutionMarkerFile}. File permissions are wrong. Please reinstall the agent.");
                }
            }
        }

        private string WriteInputFile(ExecutionInputParameterFile parameterFile)
        {
            if (parameterFile == null || string.IsNullOrEmpty(parameterFile.InputFileName))
            {
                return null;
            }

            var inputFile = FileHelpers.RootUnRootedPath(FileHelpers.ExpandEnvironmentVariables(parameterFile.InputFileName), m_Configuration.GetDataFolder());
            File.WriteAllBytes(inputFile, parameterFile.InputFileBytes ?? new byte[0]);
            return inputFile;
        }

        private static void RemoveInputFile(RemoteExecution operation, string inputFile)
        {
            if (inputFile == null || !operation.ParameterFile.CleanupInputFile)
            {
                return;
            }

            if (!FileHelpers.SafeDelete(inputFile, CancellationToken.None))
            {
                Logger.Error($"{operation.Id}\t Failed to delete input file: {inputFile}.");
            }
        }
    }
}
