using System.Threading;

namespace Valdenex.Integrations.Agent.Operations
{
    /// <summary>
    /// An executor answers the request files whose names end with its marker extension.
    /// </summary>
    public interface ICommandExecutor
    {
        bool CanExecute(string markerFileName);

        void Execute(string markerFileName, CancellationToken token);
    }
}
