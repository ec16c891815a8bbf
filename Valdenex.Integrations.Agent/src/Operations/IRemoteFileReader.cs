namespace Valdenex.Integrations.Agent.Operations
{
    public interface IRemoteFileReader : ICommandExecutor
    {
    }
}
