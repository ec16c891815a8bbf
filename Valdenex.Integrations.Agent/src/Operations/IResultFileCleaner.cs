using System.Threading;

namespace Valdenex.Integrations.Agent.Operations
{
    public interface IResultFileCleaner
    {
        void Execute(CancellationToken token);
    }
}
