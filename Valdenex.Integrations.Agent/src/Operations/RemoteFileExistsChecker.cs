using System;
using System.IO;
using System.Threading;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Integrations.Agent.Extensions;
using Valdenex.Integrations.Legacy.Common.Entities;
using log4net;
using Newtonsoft.Json;

namespace Valdenex.Integrations.Agent.Operations
{
    public class RemoteFileExistsChecker : CommandExecutorBase, IRemoteFileExistsChecker
    {
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");
        private readonly IConfiguration m_Configuration;

        public RemoteFileExistsChecker(IConfiguration configuration)
            : base("*.fex.json")
        {
            m_Configuration = configuration;
        }

        [DependencyTelemetry(DependencyType = DepenencyType.File, Target = "File/Exists")]
        public override void Execute(string remoteFileOperationFileName, CancellationToken token)
        {
            var operation = JsonConvert.DeserializeObject<RemoteFileOperation>(remoteFileOperationFileName.RetryableReadAllText(10));
            try
            {
                operation.FilePath = FileHelpers.ExpandEnvironmentVariables(operation.FilePath);
                operation.FilePath = FileHelpers.RootUnRootedPath(operation.FilePath, m_Configuration.GetDataFolder());

                Logger.Info(operation.Id + "\t Executing FileExists on " + operation.FilePath + "...");
                var fileExists = File.Exists(operation.FilePath);
                Logger.Info($"{operation.Id}\t => Success. {operation.FilePath} exists = {fileExists}.");
                WriteResult(operation, remoteFileOperationFileName, exists: fileExists);
            }
            catch (Exception exception)
            {
                Logger.Error($"{operation.Id}\t => FAILURE {exception}");
                WriteResult(operation, remoteFileOperationFileName, exists: false, exception: exception);
                throw;
            }
            finally
            {
                Logger.Info($"{operation.Id}\t Remote file exists check completed. Cleaning up temporary files...");
                if (!FileHelpers.SafeDelete(remoteFileOperationFileName, token))
                {
                    Logger.Error($"Failed to delete file: {remoteFileOperationFileName}. File permissions are wrong. Please reinstall the agent.");
                }
                Logger.Info($"{operation.Id}\t Done.");
            }
        }

        private static void WriteResult(RemoteFileOperation remoteFileOperation, string originalFileName, bool exists, Exception exception = null)
        {
            remoteFileOperation.Result = new RemoteFileOperationResult(exception) { IsSuccess = exists };
            FileHelpers.PublishResult(originalFileName + "res", JsonConvert.SerializeObject(remoteFileOperation));

            Logger.Info(remoteFileOperation.Id + "\t => Result published to " + originalFileName + "res.");
        }
    }
}
