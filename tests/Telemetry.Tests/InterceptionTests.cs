using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using SimpleInjector;
using Valdenex.Common.Telemetry;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Common.Telemetry.Contracts.Core;
using Valdenex.Common.Telemetry.Interception;
using Xunit;

namespace Telemetry.Tests
{
    /// <summary>
    /// The interceptor fills in OperationId when it is null; properties marked TelemetryProperty
    /// are collected under their property names.
    /// </summary>
    public class OrderContext : ITelemetryParametersCollection
    {
        public string OperationId { get; set; }
        public string ParentOperationId { get; set; }
        [TelemetryProperty] public string Order { get; set; } = "fromContext";
        [TelemetryProperty] public string Tenant { get; set; } = "t1";

        public Dictionary<string, string> CollectTelemetryProperties() => TelemetryPropertiesCollector.CollectTelemetryProperties(this);
    }

    public interface IOrders
    {
        int Place(OrderContext context, string orderId, bool fail);
        void PlaceQuiet(OrderContext context, bool fail);
        Task Store(OrderContext context, bool fail);
        Task<int> Count(string orderId, bool fail);
        void Guarded(Exception exception);
        Task GuardedAsync(Exception exception);
        int Plain();
    }

    public class Orders : IOrders
    {
        [RequestTelemetry]
        public int Place(OrderContext context, string orderId, bool fail)
        {
            // Keeps Duration measurably above zero.
            Thread.Sleep(5);
            if (fail) throw new InvalidOperationException("place failed");
            return 1;
        }

        /// <summary>
        /// Failure still marks the request unsuccessful, but no exception item is sent.
        /// </summary>
        [RequestTelemetry(EnableExceptionTracking = false)]
        public void PlaceQuiet(OrderContext context, bool fail)
        {
            if (fail) throw new InvalidOperationException("quiet");
        }

        [DependencyTelemetry(DependencyType = DepenencyType.File, Target = "disk")]
        public async Task Store(OrderContext context, bool fail)
        {
            // The delay makes the task finish after the call returns, so tracking has to wait for
            // the task, not the call.
            await Task.Delay(5);
            if (fail) throw new IOException("disk full");
        }

        [DependencyTelemetry(DependencyType = DepenencyType.RestApi, Target = "catalog")]
        public async Task<int> Count(string orderId, bool fail)
        {
            await Task.Delay(5);
            if (fail) throw new IOException("catalog down");
            return 7;
        }

        /// <summary>
        /// Only IOException is tracked; other exceptions pass through untracked.
        /// </summary>
        [ExceptionTelemetry(TrackForExceptionType = typeof(IOException))]
        public void Guarded(Exception exception) => throw exception;

        [ExceptionTelemetry(TrackForExceptionType = typeof(IOException))]
        public async Task GuardedAsync(Exception exception)
        {
            // Yield makes the exception surface in the returned task rather than during the call
            // itself.
            await Task.Yield();
            throw exception;
        }

        /// <summary>
        /// No attribute: the call proceeds and sends nothing.
        /// </summary>
        public int Plain() => 3;
    }

    public interface IScanned<T>
    {
        int Ping(T value);
    }

    public class Scanned : IScanned<string>
    {
        [RequestTelemetry]
        public int Ping(string value) => 5;
    }

    public class InterceptionTests
    {
        private readonly CapturingChannel m_Channel = new CapturingChannel();
        private readonly Container m_Container = new Container();

        /// <summary>
        /// xUnit builds a new instance per test, so Configure runs before each one.
        /// </summary>
        public InterceptionTests()
        {
            // BaseUri with Orders/Place appended forms the request Url; the orderId parameter maps
            // to the Order key.
            Configuration.Configure(new TelemetryConfigurationItem
            {
                BaseUri = "https://agent.test/",
                DefaultTelemetryProperties = { { "orderId", "Order" }, { "exception", "Error" } }
            });
            m_Container.RegisterInstance(new TelemetryClient(new TelemetryConfiguration("test-key", m_Channel)));
        }

        /// <summary>
        /// Registers IOrders on every call, so each test calls it once.
        /// </summary>
        private IOrders Orders()
        {
            m_Container.RegisterWithTelemetryInterception<IOrders, Orders>(Lifestyle.Transient);
            return m_Container.GetInstance<IOrders>();
        }

        [Theory]
        [InlineData("op-1")]
        [InlineData(null)]
        public void RequestIsTrackedWithOperationIdsAndMergedProperties(string operationId)
        {
            var orders = Orders();
            // With a null OperationId the interceptor creates one and writes it back into the
            // context.
            var context = new OrderContext { OperationId = operationId };

            Assert.True(ProxyUtil.IsProxy(orders));
            Assert.Equal(1, orders.Place(context, "42", false));

            var request = Assert.IsType<RequestTelemetry>(Assert.Single(m_Channel.Items));
            Assert.Equal("Orders/Place", request.Name);
            Assert.Equal(true, request.Success);
            Assert.True(request.Duration > TimeSpan.Zero);
            Assert.Equal(new Uri("https://agent.test/Orders/Place"), request.Url);
            Assert.Equal(operationId ?? request.Context.Operation.Id, context.OperationId);
            Assert.NotNull(context.OperationId);
            Assert.Equal(context.OperationId, request.Context.Operation.Id);
            Assert.Equal(context.ParentOperationId, request.Context.Operation.ParentId);
            // the argument's own property wins over the parameter mapped to the same key
            Assert.Equal("fromContext", request.Properties["Order"]);
            Assert.Equal("t1", request.Properties["Tenant"]);
        }

        [Fact]
        public void FailedRequestTracksTheExceptionOnlyWhenEnabled()
        {
            var orders = Orders();
            var context = new OrderContext { OperationId = "op-2", ParentOperationId = "parent-2" };

            Assert.Throws<InvalidOperationException>(() => orders.Place(context, "42", true));
            var exception = Assert.Single(m_Channel.OfType<ExceptionTelemetry>());
            Assert.Equal("place failed", exception.Message);
            Assert.Equal("op-2", exception.Context.Operation.Id);
            Assert.Equal("parent-2", exception.Context.Operation.ParentId);
            Assert.Equal("fromContext", exception.Properties["Order"]);
            Assert.Equal(false, Assert.Single(m_Channel.OfType<RequestTelemetry>()).Success);

            Assert.Throws<InvalidOperationException>(() => orders.PlaceQuiet(context, true));
            // Still one: PlaceQuiet added a failed request but no exception.
            Assert.Single(m_Channel.OfType<ExceptionTelemetry>());
            Assert.All(m_Channel.OfType<RequestTelemetry>(), r => Assert.Equal(false, r.Success));
            Assert.Equal(2, m_Channel.OfType<RequestTelemetry>().Count);
        }

        [Fact]
        public async Task AsyncDependenciesAreTrackedWithTypeTargetAndOutcome()
        {
            var orders = Orders();

            await orders.Store(new OrderContext(), false);
            Assert.Equal(7, await orders.Count("42", false));
            await Assert.ThrowsAsync<IOException>(() => orders.Count("43", true));

            var dependencies = m_Channel.OfType<DependencyTelemetry>();
            Assert.Equal(new[] { "Orders/Store|File|disk|True", "Orders/Count|RestApi|catalog|True", "Orders/Count|RestApi|catalog|False" },
                dependencies.Select(d => $"{d.Name}|{d.Type}|{d.Target}|{d.Success}"));
            Assert.True(dependencies[0].Duration > TimeSpan.Zero);
            // without an argument collection the mapped parameter gives the property
            Assert.Equal("42", dependencies[1].Properties["Order"]);
            var exception = Assert.Single(m_Channel.OfType<ExceptionTelemetry>());
            // The exception item carries the failing call's orderId and the same operation id as
            // its dependency.
            Assert.Equal("43", exception.Properties["Order"]);
            Assert.Equal(dependencies[2].Context.Operation.Id, exception.Context.Operation.Id);
        }

        [Fact]
        public async Task ExceptionAttributeTracksOnlyItsTypeAndPlainMethodsProceed()
        {
            var orders = Orders();

            Assert.Throws<IOException>(() => orders.Guarded(new IOException("io")));
            Assert.Throws<ArgumentException>(() => orders.Guarded(new ArgumentException("arg")));
            await Assert.ThrowsAsync<IOException>(() => orders.GuardedAsync(new IOException("io async")));
            await Assert.ThrowsAsync<ArgumentException>(() => orders.GuardedAsync(new ArgumentException("arg async")));
            Assert.Equal(3, orders.Plain());

            Assert.Equal(new[] { "io", "io async" }, m_Channel.OfType<ExceptionTelemetry>().Select(e => e.Exception.Message));
            // Only the two IOException items; the ArgumentExceptions and Plain add none.
            Assert.Equal(2, m_Channel.Items.Count);
        }

        [Fact]
        public void DelegateAndAssemblyRegistrationsAreIntercepted()
        {
            // A delegate registration, even as singleton, is proxied too.
            m_Container.RegisterWithTelemetryInterception<IOrders>(() => new Orders(), Lifestyle.Singleton);
            // The open generic is scanned, picking up Scanned for IScanned<string>.
            m_Container.RegisterAllWithTelemetryInterception(typeof(IScanned<>), Lifestyle.Transient);

            // A null context still yields a request, and the orderId parameter supplies Order.
            Assert.Equal(1, m_Container.GetInstance<IOrders>().Place(null, "9", false));
            Assert.Equal(5, m_Container.GetInstance<IScanned<string>>().Ping("x"));

            Assert.Equal(new[] { "Orders/Place", "Scanned/Ping" }, m_Channel.OfType<RequestTelemetry>().Select(r => r.Name));
            Assert.Equal("9", m_Channel.OfType<RequestTelemetry>()[0].Properties["Order"]);
        }
    }
}
