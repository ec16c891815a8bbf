using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.ApplicationInsights.Channel;

namespace Telemetry.Tests
{
    /// <summary>
    /// Test channel: keeps every item sent through the client instead of transmitting it.
    /// </summary>
    public class CapturingChannel : ITelemetryChannel
    {
        /// <summary>
        /// Send may be called from more than one thread, so a concurrent queue holds the items.
        /// </summary>
        private readonly ConcurrentQueue<ITelemetry> m_Items = new ConcurrentQueue<ITelemetry>();

        /// <summary>
        /// Returns a snapshot; items sent afterwards need a fresh read.
        /// </summary>
        public List<ITelemetry> Items => m_Items.ToList();

        public List<T> OfType<T>() => m_Items.OfType<T>().ToList();

        public bool? DeveloperMode { get; set; }

        public string EndpointAddress { get; set; }

        public void Send(ITelemetry item) => m_Items.Enqueue(item);

        public void Flush()
        {
        }

        public void Dispose()
        {
        }
    }
}
