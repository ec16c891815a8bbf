using System;
using System.Linq.Expressions;
using Castle.DynamicProxy;
using Valdenex.Common.Telemetry.Extensions;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using SimpleInjector;

namespace Valdenex.Common.Telemetry.Interception
{
    /// <summary>
    /// Container extensions that wrap registered services with interceptors.
    /// </summary>
    public static class InterceptorExtensions
    {
        /// <summary>
        /// One shared generator, which keeps its cache of generated proxy types for all
        /// registrations.
        /// </summary>
        private static readonly ProxyGenerator m_Generator = new ProxyGenerator();

        private static readonly Func<Type, object, IAsyncInterceptor, object> CreateProxyFunc =
            (p, t, i) => m_Generator.CreateInterfaceProxyWithTarget(p, t, i);

        /// <summary>
        /// Intercept given type that matches a predicate with a proper interceptor. 
        /// </summary>
        /// <typeparam name="TInterceptor">Type of an interceptor.</typeparam>
        /// <param name="container">Current instance of <see cref="Container"/></param>
        /// <param name="predicate">Selects the service types that should be intercepted.</param>
        public static void InterceptWith<TInterceptor>(this Container container, Predicate<Type> predicate) where TInterceptor : class, IAsyncInterceptor
        {
            // Runs whenever the container builds an expression for any service, so the predicate
            // decides which ones are wrapped.
            container.ExpressionBuilt += (s, e) =>
            {
                if (!predicate(e.RegisteredServiceType)) return;

                // The interceptor is resolved through the container, so it must be registrable and
                // its own lifestyle applies.
                Expression interceptorRegistration = container.GetRegistration(typeof(TInterceptor), true).BuildExpression();

                // Wraps the built instance expression in a call that returns an interface proxy,
                // then casts back so the container still sees the service type.
                e.Expression = Expression.Convert(
                    Expression.Invoke(
                        Expression.Constant(CreateProxyFunc),
                        Expression.Constant(e.RegisteredServiceType, typeof(Type)),
                        e.Expression,
                        interceptorRegistration)
                    , e.RegisteredServiceType);
            };
        }

        /// <summary>
        /// Register proper TService and TImplementation with the given lifestyle in the IoC with predefined interceptor.
        /// </summary>
        /// <typeparam name="TService">Type of the service, interface.</typeparam>
        /// <typeparam name="TImplementation">Type of an implementation.</typeparam>
        /// <param name="container">Container object, IoC.</param>
        /// <param name="lifestyle">Lifestyle object, determines how the implementation should act.</param>
        public static void RegisterWithTelemetryInterception<TService, TImplementation>(this Container container, Lifestyle lifestyle)
            where TService : class
            where TImplementation : class, TService
        {
            container.Register<TService, TImplementation>(lifestyle);
            // Each call adds one more event handler; calling this twice for one service wraps it
            // in two proxies.
            container.InterceptWith<TelemetryInterceptor>(type => type == typeof(TService));
        }

        /// <summary>
        /// Register proper TService with the given lifestyle in the IoC with predefined interceptor.
        /// </summary>
        /// <typeparam name="TService">Type of the service, interface.</typeparam>
        /// <param name="container">Container object, IoC.</param>
        /// <param name="instanceCreator">Delegate that creates the service instance.</param>
        /// <param name="lifestyle">Lifestyle object, determines how the implementation should act.</param>
        public static void RegisterWithTelemetryInterception<TService>(this Container container, Func<TService> instanceCreator, Lifestyle lifestyle)
            where TService : class
        {
            container.Register(instanceCreator, lifestyle);
            container.InterceptWith<TelemetryInterceptor>(type => type == typeof(TService));
        }

        /// <summary>
        /// Register all types that implement the specified abstraction from the assembly that contains the abstraction, 
        /// including the abstraction itself.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="sourceType">Type of the source.</param>
        /// <param name="lifestyle">Lifestyle object, determines how the implementation should act.</param>
        public static void RegisterAllWithTelemetryInterception(this Container container, Type sourceType, Lifestyle lifestyle)
        {
            // Registers every implementation of sourceType found in its own assembly, one
            // registration per closed form; SimpleInjector 4 takes only an open-generic sourceType
            // here, so the interception matches those closed forms.
            container.Register(sourceType, new[] { sourceType.Assembly }, lifestyle);
            container.InterceptWith<TelemetryInterceptor>(type => type == sourceType || (type.IsGenericType && type.GetGenericTypeDefinition() == sourceType));
        }


        /// <summary>
        /// Register TelemetryClient with Container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="instrumentationKey">The instrumentation key of the telemetry resource.</param>
        /// <param name="enableLiveMetrics">
        /// Whether to send requests to server so it could estimate some metrics
        /// Note that this will increase network traffic, disable if not needed
        /// </param>
        public static void RegisterTelemetryClient(this Container container, string instrumentationKey, bool enableLiveMetrics = true)
        {
            var configuration = new TelemetryConfiguration(instrumentationKey);

            if (enableLiveMetrics)
            {
                configuration.EnableLiveMetrics();
            }

            // One client for the whole container, built from this configuration.
            container.RegisterSingleton<TelemetryClient>(new TelemetryClient(configuration));
        }
    }
}
