using System.Threading;

namespace Valdenex.Integrations.Agent.Agents
{
    public interface IRemoteExecutionAgent
    {
        void Start(CancellationToken token);
    }
}
