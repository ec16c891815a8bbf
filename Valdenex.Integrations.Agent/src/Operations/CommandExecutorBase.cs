/*
 * Base class for commands triggered by marker files. Each subclass passes a file pattern, and
 * CanExecute matches a file name against the end of that pattern.
 */
using System.Threading;

namespace Valdenex.Integrations.Agent.Operations
{
    public abstract class CommandExecutorBase
    {
        private readonly string m_MarkerFileExtension;

        protected CommandExecutorBase(string markerFileExtension)
        {
            // Only leading asterisks are removed: "*.dex.json" becomes ".dex.json".
            m_MarkerFileExtension = markerFileExtension.TrimStart(new[] { '*' });
        }

        public bool CanExecute(string markerFileName)
        {
            // The match is case-insensitive, so "JOB.DEX.JSON" matches ".dex.json".
            return markerFileName.EndsWith(m_MarkerFileExtension,System.StringComparison.OrdinalIgnoreCase);
        }
        public abstract void Execute(string markerFileName, CancellationToken token);
    }
}
