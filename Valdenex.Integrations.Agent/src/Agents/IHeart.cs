using System;
using System.Threading;

namespace Valdenex.Integrations.Agent.Agents
{
    public interface IHeart : IDisposable
    {
        /// <summary>
        /// Beats at once and then on an interval; onHeartFailure is called when a beat can no
        /// longer be written.
        /// </summary>
        void Start(CancellationToken token, Action onHeartFailure);
    }
}
