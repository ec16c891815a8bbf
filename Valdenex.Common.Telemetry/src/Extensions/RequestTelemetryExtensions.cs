/*
 * Recognises health-check requests: true only when the recorded httpMethod property equals GET
 * exactly and the request name contains CheckHealth.
 */
using Microsoft.ApplicationInsights.DataContracts;

namespace Valdenex.Common.Telemetry.Extensions
{
    internal static class RequestTelemetryExtensions
    {
        public static bool IsHealthCheck(this RequestTelemetry request)
        {
            if (request.Properties.ContainsKey("httpMethod") == false)
                return false;

            return request.Properties["httpMethod"].Equals("GET") && request.Name.Contains("CheckHealth");
        }
    }
}
