using System;
using System.Collections.Generic;
using Valdenex.Common.Telemetry.Contracts;
using Valdenex.Common.Telemetry.Contracts.Core;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace Valdenex.Common.Telemetry.Telemetry
{
    /// <summary>
    /// Sends one metric per Track call, with the tenant and tracking ids (or the context's
    /// properties) as its properties.
    /// </summary>
    public class MetricTelemetryService : IMetricTelemetryService
    {
        private const string TENANTID = "tenantId";
        private const string TRACKINGID = "trackingId";
        private const string CATEGORY = "category";

        private readonly TelemetryClient m_TelemetryClient;

        public MetricTelemetryService(TelemetryClient telemetryClient)
        {
            m_TelemetryClient = telemetryClient;
        }

        public void Track(string metricName, double metricSum, Guid tenantId)
        {
            Track(metricName, metricSum, (Guid?)tenantId);
        }

        public void Track(string metricName, double metricSum, Guid? tenantId, Guid? trackingId = null)
        {
            Track(metricName, metricSum, tenantId?.ToString(), trackingId?.ToString());
        }

        public void Track(string metricName, int count, double metricSum, double? min, double? max, Guid? tenantId = null, Guid? trackingId = null)
        {
            var metric = CreateMetric(metricName, count, metricSum, min, max);
            AddIds(metric.Properties, tenantId?.ToString(), trackingId?.ToString());
            m_TelemetryClient.TrackMetric(metric);
        }

        public void Track<TC>(string metricName, double metricSum, TC context, string category = null) where TC : ITelemetryParametersCollection
        {
            var metric = new MetricTelemetry(metricName, metricSum);
            AddProperties(metric.Properties, context);
            if (category != null)
            {
                metric.Properties[CATEGORY] = category;
            }
            m_TelemetryClient.TrackMetric(metric);
        }

        public void Track<TC>(string metricName, int count, double metricSum, double? min, double? max, TC context) where TC : ITelemetryParametersCollection
        {
            var metric = CreateMetric(metricName, count, metricSum, min, max);
            AddProperties(metric.Properties, context);
            m_TelemetryClient.TrackMetric(metric);
        }

        public void Track(string metricName, double metricSum, string tenantId, string trackingId)
        {
            var metric = new MetricTelemetry(metricName, metricSum);
            AddIds(metric.Properties, tenantId, trackingId);
            m_TelemetryClient.TrackMetric(metric);
        }

        private static MetricTelemetry CreateMetric(string metricName, int count, double metricSum, double? min, double? max)
        {
            return new MetricTelemetry
            {
                Name = metricName,
                Count = count,
                Sum = metricSum,
                Min = min,
                Max = max,
            };
        }

        private static void AddIds(IDictionary<string, string> properties, string tenantId, string trackingId)
        {
            if (tenantId != null)
                properties[TENANTID] = tenantId;

            if (trackingId != null)
                properties[TRACKINGID] = trackingId;
        }

        private static void AddProperties<TC>(IDictionary<string, string> properties, TC context) where TC : ITelemetryParametersCollection
        {
            var collected = context?.CollectTelemetryProperties();
            if (collected == null)
                return;

            foreach (var property in collected)
            {
                properties[property.Key] = property.Value;
            }
        }
    }
}
