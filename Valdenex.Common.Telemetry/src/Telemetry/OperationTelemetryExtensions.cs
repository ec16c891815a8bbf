using Microsoft.ApplicationInsights.Extensibility.Implementation;

namespace Valdenex.Common.Telemetry.Telemetry
{
    internal static class OperationTelemetryExtensions
    {
        /// <summary>
        /// The operation id the telemetry carries in its context (set by StartOperation); null for
        /// no telemetry.
        /// </summary>
        public static string GetOperationId(this OperationTelemetry telemetry)
        {
            return telemetry?.Context?.Operation?.Id;
        }
    }
}
