namespace Valdenex.Integrations.Agent.Operations
{
    public interface IRemoteFileWriter : ICommandExecutor
    {
    }
}
