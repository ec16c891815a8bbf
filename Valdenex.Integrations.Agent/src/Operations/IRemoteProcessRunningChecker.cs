namespace Valdenex.Integrations.Agent.Operations
{
    public interface IRemoteProcessRunningChecker : ICommandExecutor
    {
    }
}
