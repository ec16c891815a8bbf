namespace Valdenex.Integrations.Agent.Operations
{
    public interface IRemoteFileDeleter : ICommandExecutor
    {
    }
}
