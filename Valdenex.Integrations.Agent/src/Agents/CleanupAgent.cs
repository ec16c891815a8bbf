using System;
using System.Threading;
using Valdenex.Integrations.Agent.Operations;

namespace Valdenex.Integrations.Agent.Agents
{
    /// <summary>
    /// Removes stale result files at start and then every ten minutes until the token is
    /// cancelled.
    /// </summary>
    public class CleanupAgent : ICleanupAgent
    {
        private readonly IResultFileCleaner m_ResultFileCleaner;
        private TimedIntervalActionWithReEntrantLock m_TimedIntervalAction;

        public CleanupAgent(IResultFileCleaner resultFileCleaner)
        {
            m_ResultFileCleaner = resultFileCleaner;
        }

        public void Start(CancellationToken token)
        {
            m_TimedIntervalAction = new TimedIntervalActionWithReEntrantLock(
                delayedStart: TimeSpan.Zero,
                interval: new TimeSpan(0, 10, 0),
                reentrantTimeout: new TimeSpan(0, 0, 1),
                onTimerElapsedAction: () => m_ResultFileCleaner.Execute(token));
            token.Register(m_TimedIntervalAction.Dispose);
            m_TimedIntervalAction.Start();
        }
    }
}
