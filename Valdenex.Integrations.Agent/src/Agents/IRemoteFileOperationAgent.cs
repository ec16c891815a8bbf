using System.Threading;

namespace Valdenex.Integrations.Agent.Agents
{
    public interface IRemoteFileOperationAgent
    {
        void Start(CancellationToken token);
    }
}
