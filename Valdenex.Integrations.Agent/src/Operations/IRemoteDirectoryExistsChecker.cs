namespace Valdenex.Integrations.Agent.Operations
{
    public interface IRemoteDirectoryExistsChecker : ICommandExecutor
    {
    }
}
