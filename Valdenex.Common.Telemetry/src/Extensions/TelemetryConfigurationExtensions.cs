using Valdenex.Common.Telemetry.TelemetryProcessors;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.PerfCounterCollector.QuickPulse;

namespace Valdenex.Common.Telemetry.Extensions
{
    public static class TelemetryConfigurationExtensions
    {
        /// <summary>
        /// Enables current telemetryConfiguration for LiveMetrics reporting.
        /// It is not recommended to enable this on localhost,
        /// since during testing it will increase network usage, latency.
        /// </summary>
        /// <param name="telemetryConfiguration">The configuration.</param>
        public static void EnableLiveMetrics(this TelemetryConfiguration telemetryConfiguration)
        {
            // Set inside the chain factory, which runs during Build, so it is assigned before the
            // module is given it below.
            QuickPulseTelemetryProcessor quickPulseProcessor = null;
            telemetryConfiguration.TelemetryProcessorChainBuilder.Use((next) =>
            {
                quickPulseProcessor = new QuickPulseTelemetryProcessor(next);
                return quickPulseProcessor;
            })
                .Build();

            var quickPulseModule = new QuickPulseTelemetryModule();

            quickPulseModule.Initialize(telemetryConfiguration);
            quickPulseModule.RegisterTelemetryProcessor(quickPulseProcessor);
        }

        /// <summary>
        /// <inheritdoc cref="IgnorHealthRequestTelemetryFilter"/>
        /// </summary>
        /// <param name="telemetryConfiguration">The configuration.</param>
        public static void IgnoreHealtRequests(this TelemetryConfiguration telemetryConfiguration)
        {
            // The filter is only added to the builder; it takes effect once the chain is built.
            telemetryConfiguration.TelemetryProcessorChainBuilder.Use((next) => new IgnorHealthRequestTelemetryFilter(next));
        }
    }
}
