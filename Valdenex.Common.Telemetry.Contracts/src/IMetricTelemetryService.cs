/*
 * A contract for recording named metric values. Each value is either a single sum, or an aggregate
 * of a count, a sum and optional min and max. Tenant and tracking ids are given as Guids, as
 * strings, or through an ITelemetryParametersCollection context.
 */
using System;
using Valdenex.Common.Telemetry.Contracts.Core;

namespace Valdenex.Common.Telemetry.Contracts {
    public interface IMetricTelemetryService {
        // Tracks an individual event
        void Track(string metricName, double metricSum, Guid tenantId);

        // Tracks an individual event
        void Track(string metricName, double metricSum, Guid? tenantId, Guid? trackingId = null);

        // Tracks an aggregated event
        void Track(string metricName, int count, double metricSum, double? min, double? max, Guid? tenantId = null, Guid? trackingId = null);

        void Track<TC>(string metricName, double metricSum, TC context, string category = null) where TC : ITelemetryParametersCollection;

        void Track<TC>(string metricName, int count, double metricSum, double? min, double? max, TC context) where TC : ITelemetryParametersCollection;

        /// <summary>
        /// Takes the tenant and tracking ids as strings, and neither one is optional.
        /// </summary>
        void Track(string metricName, double metricSum, string tenantId, string trackingId);
    }
}
