using System.Threading;

namespace Valdenex.Integrations.Agent.Agents
{
    public interface ICleanupAgent
    {
        void Start(CancellationToken token);
    }
}
