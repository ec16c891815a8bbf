using System.Collections.Generic;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Common.Telemetry.Contracts.Core;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace Valdenex.Common.Telemetry.Telemetry
{
    /// <summary>
    /// Reports a call to a [DependencyTelemetry] method as a dependency of the attribute's type and
    /// target.
    /// </summary>
    internal class DependencyTelemetryHandler : TelemetryHandler<DependencyTelemetry, ITelemetryParametersCollection, DependencyTelemetryAttribute>
    {
        public DependencyTelemetryHandler(TelemetryClient telemetryClient, Dictionary<string, string> defaultTelemetryProperties)
            : base(telemetryClient, defaultTelemetryProperties)
        {
        }

        protected override bool ShouldTrackExceptions(DependencyTelemetryAttribute attribute)
        {
            return attribute.EnableExceptionTracking;
        }

        /// <summary>
        /// Fills in the outcome; the dependency itself is sent when its operation is disposed.
        /// </summary>
        protected override void TrackTelemetry(DependencyTelemetryAttribute attribute, DependencyTelemetry telemetry, Dictionary<string, string> telemetryParameters, bool success)
        {
            telemetry.Type = attribute.DependencyType.ToString();
            telemetry.Target = attribute.Target;
            telemetry.Success = success;

            if (telemetryParameters == null)
                return;

            foreach (var parameter in telemetryParameters)
            {
                telemetry.Properties[parameter.Key] = parameter.Value;
            }
        }
    }
}
