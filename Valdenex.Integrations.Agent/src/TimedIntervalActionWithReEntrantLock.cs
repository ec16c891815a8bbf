/*
 * Runs an action on a thread-pool timer, first after a delay and then at a fixed interval. A
 * semaphore with one slot lets at most one run proceed at a time. A tick that cannot take the slot
 * within the reentrant timeout is skipped, not queued. WithInSameContext runs other actions under
 * the same slot. Exceptions from the action are logged and swallowed so the timer keeps firing.
 * Stop and Dispose end the timer with a bounded wait.
 */
using System;
using System.Threading;
using log4net;

namespace Valdenex.Integrations.Agent
{
    public class TimedIntervalActionWithReEntrantLock : IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");

        /// <summary>
        /// The initial and maximum count are both 1. A Release past the maximum throws, and
        /// AllowReentrance catches and logs that.
        /// </summary>
        private readonly Semaphore m_SingleReentrantLocker = new Semaphore(1, 1);
        private readonly TimeSpan m_DelayedStart;
        private readonly TimeSpan m_Interval;
        private readonly TimeSpan m_ReentrantTimeout;

        private readonly Action m_OnTimerElapsedAction;

        private Timer m_Timer;

        public TimedIntervalActionWithReEntrantLock(TimeSpan delayedStart, TimeSpan interval, TimeSpan reentrantTimeout, Action onTimerElapsedAction)
        {
            m_DelayedStart = delayedStart;
            m_Interval = interval;
            m_ReentrantTimeout = reentrantTimeout;
            m_OnTimerElapsedAction = onTimerElapsedAction;
        }

        /// <summary>
        /// If the slot is not obtained within the timeout, the action is silently not run and the
        /// caller is not told.
        /// </summary>
        public void WithInSameContext(Action actionToExecute)
        {
            if (!BlockReentrance())
            {
                return;
            }
            try
            {
                actionToExecute();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
            finally
            {
                AllowReentrance();
            }
        }

        public void Start()
        {
            // With the entry point's values, the first tick comes after 15 seconds and the
            // following ones every hour.
            m_Timer = new Timer(OnTimerElapsed, state: null, dueTime: m_DelayedStart, period: m_Interval);
        }

        public void Stop()
        {
            if (m_Timer != null)
            {
                // Timer.Dispose signals this handle once any running callbacks have completed. The
                // wait is capped at 30 seconds, and Stop continues afterwards regardless.
                WaitHandle handle = new AutoResetEvent(false);
                m_Timer.Dispose(handle);
                handle.WaitOne(new TimeSpan(0, 0, 30));
                handle.Dispose();
                m_Timer = null;
            }
        }

        /// <summary>
        /// Runs on a pool thread. The state argument is unused.
        /// </summary>
        private void OnTimerElapsed(object state)
        {
            if (!BlockReentrance())
            {
                return;
            }
            try
            {
                m_OnTimerElapsedAction();
            }
            catch (Exception exception)
            {
                Logger.Error(exception);
            }
            finally
            {
                AllowReentrance();
            }
        }

        private void AllowReentrance()
        {
            try { m_SingleReentrantLocker.Release(); }
            catch (Exception exception) { Logger.Error(exception); }
        }

        private bool BlockReentrance()
        {
            // WaitOne returns false on timeout. With a 1-second timeout and an update check that
            // takes minutes, the overlapping tick gives up after 1 second. An exception here, for
            // example after the semaphore has been disposed, also counts as not acquired.
            try { return m_SingleReentrantLocker.WaitOne(m_ReentrantTimeout); }
            catch (Exception exception)
            {
                Logger.Error(exception);
                return false;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Stop runs first so the timer stops issuing ticks before the semaphore is disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
                m_SingleReentrantLocker.Dispose();
            }
        }
    }
}
