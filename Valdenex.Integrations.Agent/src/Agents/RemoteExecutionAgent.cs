using Valdenex.Integrations.Agent.Operations;

namespace Valdenex.Integrations.Agent.Agents
{
    /// <summary>
    /// Answers the program runs (.exe.json) and the is-process-running checks (.pir.json).
    /// </summary>
    public class RemoteExecutionAgent : OperationAgentBase, IRemoteExecutionAgent
    {
        public RemoteExecutionAgent(IConfiguration configuration,
            IRemoteExecutionExecutor remoteExecutionExecutor,
            IRemoteProcessRunningChecker remoteProcessRunningChecker)
            : base(configuration, remoteExecutionExecutor, remoteProcessRunningChecker)
        {
        }
    }
}
