/*
 * Handles marker files ending in .dex.json. It reads the JSON operation, turns its path into a
 * full path, and checks whether that directory exists. It then publishes the operation with the
 * result to a file named like the marker with "res" appended, and deletes the marker. On failure
 * it publishes a result carrying the exception and rethrows. The finally block attempts to delete
 * the marker in both cases.
 */
using System;
using System.IO;
using System.Threading;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Integrations.Agent.Extensions;
using Newtonsoft.Json;
using log4net;
using Valdenex.Integrations.Legacy.Common.Entities;

namespace Valdenex.Integrations.Agent.Operations
{
    public class RemoteDirectoryExistsChecker : CommandExecutorBase, IRemoteDirectoryExistsChecker
    {
        private readonly IConfiguration m_Configuration;
        private static readonly ILog m_Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");

        public RemoteDirectoryExistsChecker(IConfiguration configuration)
            : base("*.dex.json")
        {
            m_Configuration = configuration;
        }

        [DependencyTelemetry(DependencyType = DepenencyType.File, Target = "Directory/Exists")]
        public override void Execute(string remoteFileOperationFileName, CancellationToken token)
        {
            var operation = JsonConvert.DeserializeObject<RemoteFileOperation>(remoteFileOperationFileName.RetryableReadAllText(10));
            try
            {
                // Environment variables are expanded first, and only then is a relative path
                // rooted at the data folder. So "%TEMP%\x" stays under the expanded temp path,
                // while "exports" ends up inside the data folder.
                operation.FilePath = FileHelpers.ExpandEnvironmentVariables(operation.FilePath);
                operation.FilePath = FileHelpers.RootUnRootedPath(operation.FilePath, m_Configuration.GetDataFolder());

                m_Logger.Info(operation.Id + "\t Executing DirectoryExists on " + operation.FilePath + "...");
                var directoryExists = Directory.Exists(operation.FilePath);
                m_Logger.Info($"{operation.Id}\t => Success. {operation.FilePath} exists = {directoryExists}.");
                // IsSuccess carries the existence flag, so false here means the directory is
                // missing, not that the check failed.
                WriteResult(operation, remoteFileOperationFileName, exists: directoryExists);
            }
            catch (Exception exception)
            {
                m_Logger.Error($"{operation.Id}\t => FAILURE {exception}");
                // On failure the result reports false and also carries the exception, which lets
                // the reader tell a missing directory from a failed check.
                WriteResult(operation, remoteFileOperationFileName, exists: false, exception: exception);
                throw;
            }
            finally
            {
                m_Logger.Info($"{operation.Id}\t Remote directory exists check completed. Cleaning up temporary files...");
                // SafeDelete receives the cancellation token. If deletion fails, the error is
                // logged and nothing is thrown, so the exception from the catch block is not
                // replaced.
                if (!FileHelpers.SafeDelete(remoteFileOperationFileName, token))
                {
                    m_Logger.Error($"Failed to delete file: {remoteFileOperationFileName}. File permissions are wrong. Please reinstall the agent.");
                }
                m_Logger.Info($"{operation.Id}\t Done.");
            }
        }

        /// <summary>
        /// The result file name is the marker name plus "res", for example "job.dex.json" becomes
        /// "job.dex.jsonres".
        /// </summary>
        private static void WriteResult(RemoteFileOperation remoteFileOperation, string originalFileName, bool exists, Exception exception = null)
        {
            remoteFileOperation.Result = new RemoteFileOperationResult(exception) { IsSuccess = exists };
            FileHelpers.PublishResult(originalFileName + "res", JsonConvert.SerializeObject(remoteFileOperation));

            m_Logger.Info(remoteFileOperation.Id + "\t => Result published to " + originalFileName + "res.");
        }
    }
}
