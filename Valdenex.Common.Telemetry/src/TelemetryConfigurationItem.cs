using System.Collections.Generic;

namespace Valdenex.Common.Telemetry
{
    /// <summary>
    /// Settings for the telemetry interception, given to <see cref="Configuration.Configure"/>.
    /// </summary>
    public class TelemetryConfigurationItem
    {
        /// <summary>
        /// Base address the tracked requests are reported under.
        /// </summary>
        public string BaseUri { get; set; }

        /// <summary>
        /// Maps a method parameter name to the property key under which that argument's value is
        /// reported.
        /// </summary>
        public Dictionary<string, string> DefaultTelemetryProperties { get; set; } = new Dictionary<string, string>();
    }
}
