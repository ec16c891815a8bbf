/*
 * Handles marker files ending in .pir.json. It reads a RemoteExecution, treats its FilePath as a
 * process name, and sets IsSuccess when at least one process with that name is running. The result
 * is published and the marker deleted in the finally block, so this happens whether the lookup
 * succeeds or fails. A failure is also logged and rethrown.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Integrations.Agent.Extensions;
using Valdenex.Integrations.Legacy.Common.Entities;
using log4net;
using Newtonsoft.Json;

namespace Valdenex.Integrations.Agent.Operations
{
    public class RemoteProcessRunningChecker : CommandExecutorBase, IRemoteProcessRunningChecker
    {
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");
        private readonly IConfiguration m_Configuration;

        public RemoteProcessRunningChecker(IConfiguration configuration)
            : base("*.pir.json")
        {
            m_Configuration = configuration;
        }

        [DependencyTelemetry(DependencyType = DepenencyType.File, Target = "Process/Runs")]
        public override void Execute(string remoteFileOperationFileName, CancellationToken cancellationToken)
        {
            var operation = JsonConvert.DeserializeObject<RemoteExecution>(remoteFileOperationFileName.RetryableReadAllText(10));
            try
            {
                // GetProcessesByName expects a name without its extension: "notepad" matches
                // running instances, while "notepad.exe" finds none and reports false.
                var processes = Process.GetProcessesByName(operation.FilePath);
                operation.Result = new RemoteExecutionResult { IsSuccess = processes.Length >= 1 };
            }
            catch (Exception exception)
            {
                operation.Result = new RemoteExecutionResult(exception);
                Logger.Error($"{operation.Id}\t Execution failed. Details: {exception}");
                throw;
            }
            finally
            {
                // Runs after either the try or the catch has set operation.Result, so the
                // published file always holds that result.
                FileHelpers.PublishResult(remoteFileOperationFileName + "res", JsonConvert.SerializeObject(operation));

                if (!FileHelpers.SafeDelete(remoteFileOperationFileName, cancellationToken))
                {
                    Logger.Error($"Failed to delete file: {remoteFileOperationFileName}. File permissions are wrong. Please reinstall the agent.");
                }
            }
        }
    }
}
