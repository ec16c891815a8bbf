using System;
using System.Collections.Generic;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Common.Telemetry.Contracts.Core;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace Valdenex.Common.Telemetry.Telemetry
{
    /// <summary>
    /// Reports a call to a [RequestTelemetry] method as a request.
    /// </summary>
    internal class RequestTelemetryHandler : TelemetryHandler<RequestTelemetry, ITelemetryParametersCollection, RequestTelemetryAttribute>
    {
        private readonly string m_BaseUri;

        public RequestTelemetryHandler(TelemetryClient telemetryClient, Dictionary<string, string> defaultTelemetryProperties, string baseUri)
            : base(telemetryClient, defaultTelemetryProperties)
        {
            m_BaseUri = baseUri;
        }

        protected override bool ShouldTrackExceptions(RequestTelemetryAttribute attribute)
        {
            return attribute.EnableExceptionTracking;
        }

        /// <summary>
        /// Fills in the outcome; the request itself is sent when its operation is disposed.
        /// </summary>
        protected override void TrackTelemetry(RequestTelemetryAttribute attribute, RequestTelemetry telemetry, Dictionary<string, string> telemetryParameters, bool success)
        {
            telemetry.Success = success;

            if (!string.IsNullOrEmpty(m_BaseUri) && Uri.TryCreate(m_BaseUri, UriKind.Absolute, out var baseUri))
            {
                telemetry.Url = new Uri(baseUri, telemetry.Name);
            }

            if (telemetryParameters == null)
                return;

            foreach (var parameter in telemetryParameters)
            {
                telemetry.Properties[parameter.Key] = parameter.Value;
            }
        }
    }
}
