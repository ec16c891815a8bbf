using System;
using System.Reflection;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Common.Telemetry.Telemetry;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.DataContracts;

namespace Valdenex.Common.Telemetry.Interception
{
    /// <summary>
    /// Tracks calls by the attribute on the implementing method: [RequestTelemetry] as a request,
    /// [DependencyTelemetry] as a dependency, [ExceptionTelemetry] tracks exceptions of its type.
    /// A method without one of them just proceeds.
    /// </summary>
    public class TelemetryInterceptor : IAsyncInterceptor
    {
        private readonly TelemetryClient m_TelemetryClient;
        private readonly RequestTelemetryHandler m_RequestHandler;
        private readonly DependencyTelemetryHandler m_DependencyHandler;

        public TelemetryInterceptor(TelemetryClient telemetryClient)
        {
            m_TelemetryClient = telemetryClient;
            m_RequestHandler = new RequestTelemetryHandler(telemetryClient, Configuration.DefaultTelemetryProperties, Configuration.BaseUri);
            m_DependencyHandler = new DependencyTelemetryHandler(telemetryClient, Configuration.DefaultTelemetryProperties);
        }

        public void InterceptSynchronous(IInvocation invocation)
        {
            var method = invocation.MethodInvocationTarget;

            var request = method.GetCustomAttribute<RequestTelemetryAttribute>(true);
            if (request != null)
            {
                m_RequestHandler.Handle(invocation, method, new RequestTelemetry(), request);
                return;
            }

            var dependency = method.GetCustomAttribute<DependencyTelemetryAttribute>(true);
            if (dependency != null)
            {
                m_DependencyHandler.Handle(invocation, method, new DependencyTelemetry(), dependency);
                return;
            }

            var exceptionAttribute = method.GetCustomAttribute<ExceptionTelemetryAttribute>(true);
            if (exceptionAttribute != null)
            {
                try
                {
                    invocation.Proceed();
                }
                catch (Exception e) when (IsTracked(exceptionAttribute, e))
                {
                    m_TelemetryClient.TrackException(e);
                    throw;
                }
                return;
            }

            invocation.Proceed();
        }

        public void InterceptAsynchronous(IInvocation invocation)
        {
            var method = invocation.MethodInvocationTarget;

            var request = method.GetCustomAttribute<RequestTelemetryAttribute>(true);
            if (request != null)
            {
                invocation.ReturnValue = m_RequestHandler.HandleAsync(invocation, method, new RequestTelemetry(), request);
                return;
            }

            var dependency = method.GetCustomAttribute<DependencyTelemetryAttribute>(true);
            if (dependency != null)
            {
                invocation.ReturnValue = m_DependencyHandler.HandleAsync(invocation, method, new DependencyTelemetry(), dependency);
                return;
            }

            var exceptionAttribute = method.GetCustomAttribute<ExceptionTelemetryAttribute>(true);
            if (exceptionAttribute != null)
            {
                invocation.ReturnValue = TrackExceptionsAsync(invocation, exceptionAttribute);
                return;
            }

            invocation.Proceed();
        }

        public void InterceptAsynchronous<TResult>(IInvocation invocation)
        {
            var method = invocation.MethodInvocationTarget;

            var request = method.GetCustomAttribute<RequestTelemetryAttribute>(true);
            if (request != null)
            {
                invocation.ReturnValue = m_RequestHandler.HandleAsync<TResult>(invocation, method, new RequestTelemetry(), request);
                return;
            }

            var dependency = method.GetCustomAttribute<DependencyTelemetryAttribute>(true);
            if (dependency != null)
            {
                invocation.ReturnValue = m_DependencyHandler.HandleAsync<TResult>(invocation, method, new DependencyTelemetry(), dependency);
                return;
            }

            var exceptionAttribute = method.GetCustomAttribute<ExceptionTelemetryAttribute>(true);
            if (exceptionAttribute != null)
            {
                invocation.ReturnValue = TrackExceptionsAsync<TResult>(invocation, exceptionAttribute);
                return;
            }

            invocation.Proceed();
        }

        private async Task TrackExceptionsAsync(IInvocation invocation, ExceptionTelemetryAttribute attribute)
        {
            try
            {
                invocation.Proceed();
                await (Task)invocation.ReturnValue;
            }
            catch (Exception e) when (IsTracked(attribute, e))
            {
                m_TelemetryClient.TrackException(e);
                throw;
            }
        }

        private async Task<TResult> TrackExceptionsAsync<TResult>(IInvocation invocation, ExceptionTelemetryAttribute attribute)
        {
            try
            {
                invocation.Proceed();
                return await (Task<TResult>)invocation.ReturnValue;
            }
            catch (Exception e) when (IsTracked(attribute, e))
            {
                m_TelemetryClient.TrackException(e);
                throw;
            }
        }

        /// <summary>
        /// Without a type every exception is tracked.
        /// </summary>
        private static bool IsTracked(ExceptionTelemetryAttribute attribute, Exception exception)
        {
            return attribute.TrackForExceptionType?.IsInstanceOfType(exception) ?? true;
        }
    }
}
