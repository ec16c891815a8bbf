namespace Valdenex.Integrations.Agent.Operations
{
    public interface IRemoteFileExistsChecker : ICommandExecutor
    {
    }
}
