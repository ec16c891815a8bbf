namespace Valdenex.Integrations.Agent.Operations
{
    public interface IRemoteExecutionExecutor : ICommandExecutor
    {
    }
}
