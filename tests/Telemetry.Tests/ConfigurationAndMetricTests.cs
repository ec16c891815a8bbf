using System;
using System.Linq;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using SimpleInjector;
using Valdenex.Common.Telemetry.Contracts;
using Valdenex.Common.Telemetry.Extensions;
using Valdenex.Common.Telemetry.Factories;
using Valdenex.Common.Telemetry.Interception;
using Valdenex.Common.Telemetry.Telemetry;
using Xunit;

namespace Telemetry.Tests
{
    public class ConfigurationAndMetricTests
    {
        [Fact]
        public void RegisteredTelemetryClientIsOneClientWithTheKey()
        {
            var container = new Container();
            container.RegisterTelemetryClient("agent-key", enableLiveMetrics: false);

            var client = container.GetInstance<TelemetryClient>();
            // The client is registered once, so every resolve gives the same instance.
            Assert.Same(client, container.GetInstance<TelemetryClient>());
            using (var configuration = client.TelemetryConfiguration)
            {
                var channel = new CapturingChannel();
                // The channel is replaced after the client exists; the client still sends through
                // it.
                configuration.TelemetryChannel = channel;
                client.TrackEvent("started");

                Assert.Equal("agent-key", Assert.Single(channel.Items).Context.InstrumentationKey);
            }
        }

        /// <summary>
        /// Only GET requests named Agent/CheckHealth are dropped; another method, another name or
        /// no httpMethod property keeps the item.
        /// </summary>
        [Theory]
        [InlineData("GET", "Agent/CheckHealth", false)]
        [InlineData("POST", "Agent/CheckHealth", true)]
        [InlineData("GET", "Agent/Status", true)]
        [InlineData(null, "Agent/CheckHealth", true)]
        public void HealthRequestsAreDropped(string httpMethod, string name, bool sent)
        {
            var channel = new CapturingChannel();
            using (var configuration = new TelemetryConfiguration("test-key", channel))
            {
                configuration.IgnoreHealtRequests();
                // Processors added to the chain take effect only once it is built.
                configuration.TelemetryProcessorChainBuilder.Build();
                var request = new RequestTelemetry { Name = name };
                if (httpMethod != null) request.Properties["httpMethod"] = httpMethod;

                var client = new TelemetryClient(configuration);
                client.TrackRequest(request);
                client.TrackEvent("other");

                // The extra event always passes, so 2 means the request was kept and 1 that it was
                // dropped.
                Assert.Equal(sent ? 2 : 1, channel.Items.Count);
            }
        }

        [Fact]
        public void LiveMetricsKeepTelemetryFlowing()
        {
            var channel = new CapturingChannel();
            // the live endpoint is a closed local port, so nothing leaves the machine
            using (var configuration = new TelemetryConfiguration { TelemetryChannel = channel })
            {
                configuration.ConnectionString = "InstrumentationKey=00000000-0000-0000-0000-000000000001;LiveEndpoint=http://127.0.0.1:9/";
                // Turning on live metrics must still leave every item on the channel.
                configuration.EnableLiveMetrics();

                new TelemetryClient(configuration).TrackRequest(new RequestTelemetry { Name = "Agent/Status" });

                Assert.Equal("Agent/Status", ((RequestTelemetry)Assert.Single(channel.Items)).Name);
            }
        }

        private class MetricContext : Valdenex.Common.Telemetry.Contracts.Core.ITelemetryParametersCollection
        {
            public string OperationId { get; set; }
            public string ParentOperationId { get; set; }
            public System.Collections.Generic.Dictionary<string, string> CollectTelemetryProperties() =>
                new System.Collections.Generic.Dictionary<string, string> { { "tenantId", "ctx-tenant" } };
        }

        [Fact]
        public void EveryTrackOverloadSendsOneMetric()
        {
            var channel = new CapturingChannel();
            var container = new Container();
            container.RegisterInstance(new TelemetryClient(new TelemetryConfiguration("test-key", channel)));
            container.RegisterWithTelemetryInterception<IMetricTelemetryService, MetricTelemetryService>(Lifestyle.Transient);
            var service = container.GetInstance<IMetricTelemetryService>();
            var tenant = new Guid("11111111-1111-1111-1111-111111111111");
            var tracking = new Guid("22222222-2222-2222-2222-222222222222");

            service.Track("a", 1.5, tenant);
            // A null tenant adds no tenantId property.
            service.Track("b", 2, (Guid?)null, tracking);
            // Count 3, sum 30, min 4, max 16; the shorter overloads give count 1 with the value as
            // sum and no min or max.
            service.Track("c", 3, 30, 4, 16, tenant, tracking);
            service.Track("d", 4, new MetricContext(), "files");
            // A null min stays empty while max 20 is kept; tenantId comes from the context's
            // collected properties.
            service.Track("e", 5, 50, null, 20, new MetricContext());
            // The two strings become tenantId and trackingId.
            service.Track("f", 6, "t", "k");

            Assert.Equal(new[]
                {
                    "a|1|1.5|||tenantId=11111111-1111-1111-1111-111111111111",
                    "b|1|2|||trackingId=22222222-2222-2222-2222-222222222222",
                    "c|3|30|4|16|tenantId=11111111-1111-1111-1111-111111111111,trackingId=22222222-2222-2222-2222-222222222222",
                    "d|1|4|||category=files,tenantId=ctx-tenant",
                    "e|5|50||20|tenantId=ctx-tenant",
                    "f|1|6|||tenantId=t,trackingId=k",
                },
                channel.OfType<MetricTelemetry>().Select(m => $"{m.Name}|{m.Count}|{m.Sum}|{m.Min}|{m.Max}|" +
                    string.Join(",", m.Properties.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value))));
            // Only the six metrics are sent; the interception adds no item of its own here.
            Assert.Equal(6, channel.Items.Count);
        }

        [Fact]
        public void OperationIdFactoryGivesNewIds()
        {
            var factory = new OperationIdFactory();
            var first = factory.GetOperationId();

            Assert.False(string.IsNullOrWhiteSpace(first));
            Assert.NotEqual(first, factory.GetOperationId());
        }
    }
}
