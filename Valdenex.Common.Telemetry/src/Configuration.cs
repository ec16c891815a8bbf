using System.Collections.Generic;

namespace Valdenex.Common.Telemetry
{
    /// <summary>
    /// Process-wide settings of the telemetry interception; interceptors created afterwards use them.
    /// </summary>
    public static class Configuration
    {
        private static TelemetryConfigurationItem m_Item = new TelemetryConfigurationItem();

        public static void Configure(TelemetryConfigurationItem item)
        {
            m_Item = item ?? new TelemetryConfigurationItem();
        }

        public static string BaseUri => m_Item.BaseUri;

        public static Dictionary<string, string> DefaultTelemetryProperties =>
            m_Item.DefaultTelemetryProperties ?? new Dictionary<string, string>();
    }
}
