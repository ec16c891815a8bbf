using System.Diagnostics;
using Valdenex.Common.Telemetry.Extensions;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Channel;

namespace Valdenex.Common.Telemetry.TelemetryProcessors
{
    /// <summary>
    /// Prevents health requests from being sent to Telemetry.
    /// 
    /// No GET request whose name contains "CheckHealth" will be sent to Telemetry
    /// </summary>
    internal class IgnorHealthRequestTelemetryFilter : ITelemetryProcessor
    {
        private ITelemetryProcessor Next { get; set; }

        public IgnorHealthRequestTelemetryFilter(ITelemetryProcessor next)
        {
            this.Next = next;
        }

        /// <summary>
        /// Health requests are dropped by not calling the next processor, so nothing later in the
        /// chain sees them.
        /// </summary>
        public void Process(ITelemetry item)
        {
            if (IsHealthRequest(item))
            {
                return;
            }

            this.Next.Process(item);
        }

        private static bool IsHealthRequest(ITelemetry item)
        {
            return item is RequestTelemetry request && request.IsHealthCheck();
        }
    }
}
