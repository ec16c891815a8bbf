using Valdenex.Integrations.Agent.Operations;

namespace Valdenex.Integrations.Agent.Agents
{
    /// <summary>
    /// Answers the file operations: write (.fwr), read (.frd), file exists (.fex), directory
    /// exists (.dex) and delete (.frm).
    /// </summary>
    public class RemoteFileOperationAgent : OperationAgentBase, IRemoteFileOperationAgent
    {
        public RemoteFileOperationAgent(IConfiguration configuration,
            IRemoteFileWriter remoteFileWriter,
            IRemoteFileReader remoteFileReader,
            IRemoteFileExistsChecker remoteFileExistsChecker,
            IRemoteDirectoryExistsChecker remoteDirectoryExistsChecker,
            IRemoteFileDeleter remoteFileDeleter)
            : base(configuration, remoteFileWriter, remoteFileReader, remoteFileExistsChecker, remoteDirectoryExistsChecker, remoteFileDeleter)
        {
        }
    }
}
