/*
 * Handles marker files ending in .frm.json. It reads the JSON operation, expands the file path and
 * roots it at the data folder, deletes that file if it exists, and publishes the operation with
 * its result to the marker name plus "res". On failure the published result carries the exception
 * and the exception is rethrown. The finally block attempts to delete the marker either way.
 */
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
    public class RemoteFileDeleter : CommandExecutorBase, IRemoteFileDeleter
    {
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");
        private readonly IConfiguration m_Configuration;

        public RemoteFileDeleter(IConfiguration configuration)
            : base("*.frm.json")
        {
            m_Configuration = configuration;
        }

        [DependencyTelemetry(DependencyType = DepenencyType.File, Target = "FileSystem/Delete")]
        public override void Execute(string remoteFileOperationFileName, CancellationToken token)
        {
            var operation = JsonConvert.DeserializeObject<RemoteFileOperation>(remoteFileOperationFileName.RetryableReadAllText(10));
            try
            {
                // As in the other file operations, expansion comes before rooting, so only a path
                // that is still relative gets the data folder prepended.
                operation.FilePath = FileHelpers.ExpandEnvironmentVariables(operation.FilePath);
                operation.FilePath = FileHelpers.RootUnRootedPath(operation.FilePath, m_Configuration.GetDataFolder());

                Logger.Info(operation.Id + "\t Executing DeleteFile on " + operation.FilePath + "...");
                // A file that does not exist is not treated as an error: the operation is logged
                // and published as a success.
                if (File.Exists(operation.FilePath))
                    File.Delete(operation.FilePath);
                Logger.Info(operation.Id + "\t => Success. " + operation.FilePath + ".");
                WriteResult(operation, remoteFileOperationFileName);
            }
            catch (Exception exception)
            {
                Logger.Error($"{operation.Id}\t => FAILURE {exception}");
                WriteResult(operation, remoteFileOperationFileName, exception);
                throw;
            }
            finally
            {
                Logger.Info(operation.Id + "\t Remote file delete completed. Cleaning up temporary files...");
                if (!FileHelpers.SafeDelete(remoteFileOperationFileName, token))
                {
                    Logger.Error($"Failed to delete file: {remoteFileOperationFileName}. File permissions are wrong. Please reinstall the agent.");
                }
                Logger.Info(operation.Id + "\t Done.");
            }
        }

        /// <summary>
        /// The result is built only from the exception, which is null on the success path.
        /// "job.frm.json" is published as "job.frm.jsonres".
        /// </summary>
        private static void WriteResult(RemoteFileOperation remoteFileOperation, string originalFileName, Exception exception = null)
        {
            remoteFileOperation.Result = new RemoteFileOperationResult(exception);

            FileHelpers.PublishResult(originalFileName + "res", JsonConvert.SerializeObject(remoteFileOperation));

            Logger.Info(remoteFileOperation.Id + "\t => Result published to " + originalFileName + "res.");
        }
    }
}
