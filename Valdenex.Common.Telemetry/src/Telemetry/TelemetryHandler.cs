/*
 * Runs an intercepted call inside an Application Insights operation and reports it through
 * subclass hooks. Each Handle variant names the OperationTelemetry after the target's runtime type
 * and method, starts the operation, reconciles operation and parent IDs with the first TC
 * argument, and proceeds. In finally it merges that argument's properties with values from
 * parameters listed in m_DefaultTelemetryProperties, tracks the exception when the call threw and
 * ShouldTrackExceptions agrees, then calls TrackTelemetry. The Task variants await the returned
 * task, so its failure is caught and the operation stays open until it finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Valdenex.Common.Telemetry.Contracts.Core;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility.Implementation;

namespace Valdenex.Common.Telemetry.Telemetry
{
    /// <summary>
    /// T is the telemetry item the subclass reports, TC the parameter-collection type looked up
    /// among the call's arguments, and TA the attribute passed to the hooks.
    /// </summary>
    internal abstract class TelemetryHandler<T, TC, TA> where T : ITelemetry where TC : ITelemetryParametersCollection where TA : Attribute
    {
        /// <summary>
        /// Maps a method parameter name to the property key its argument is reported under, e.g. an
        /// entry id -&gt; EntityId makes an argument 7 appear as EntityId=7.
        /// </summary>
        protected readonly Dictionary<string, string> m_DefaultTelemetryProperties;
        protected readonly TelemetryClient m_TelemetryClient;

        protected TelemetryHandler(TelemetryClient telemetryClient, Dictionary<string, string> defaultTelemetryProperties)
        {
            m_DefaultTelemetryProperties = defaultTelemetryProperties;
            m_TelemetryClient = telemetryClient;
        }

        /// <summary>
        /// Decides per attribute whether a failed call also gets its own ExceptionTelemetry in
        /// addition to TrackTelemetry.
        /// </summary>
        protected abstract bool ShouldTrackExceptions(TA attribute);

        /// <summary>
        /// Receives the merged properties, which may be null, and success as false when the
        /// invocation threw; it runs in the finally block after any exception tracking.
        /// </summary>
        protected abstract void TrackTelemetry(TA attribute, T telemetry, Dictionary<string, string> telemetryParameters, bool success);

        public virtual void Handle(IInvocation invocation, MethodInfo implementingMethod, T telemetry, TA attribute)
        {
            Exception caughtException = null;
            var success = true;
            // The runtime type of the target gives the implementing class name, not the proxied
            // interface.
            var targetType = invocation.InvocationTarget.GetType();

            // Null when T is not an OperationTelemetry; then no name is set and AssignOperationId
            // leaves the IDs alone.
            var operationTelemetry = telemetry as OperationTelemetry;
            if (operationTelemetry != null)
            {
                operationTelemetry.Name = System.String.Format("{0}/{1}", targetType.Name, implementingMethod.Name);
            }

            // Disposing the holder returned by StartOperation ends the operation, so the using
            // block encloses the whole call including the reporting in finally.
            using (m_TelemetryClient.StartOperation(operationTelemetry))
            {
                // Only the first TC argument takes part; with none, the IDs passed in are returned
                // unchanged and assigned back to the operation.
                var operationIds = SetOrGetOperationIdFromContext(
                    invocation.Arguments.OfType<TC>().FirstOrDefault(),
                    operationTelemetry.GetOperationId(),
                    operationTelemetry?.Context?.Operation?.ParentId);

                // Writes the reconciled IDs onto the operation so its telemetry and any exception
                // carry the IDs stored in the argument.
                AssignOperationId(operationTelemetry, operationIds.Item1, operationIds.Item2);

                try
                {
                    invocation.Proceed();
                }
                catch (Exception e)
                {
                    success = false;
                    caughtException = e;
                    // Rethrowing keeps the original stack trace; the finally block still reports
                    // the failure before the exception leaves.
                    throw;
                }
                finally
                {
                    // Properties are collected after the call, so changes the target made to the
                    // collection are included.
                    var customProps = GetTelemetryParameters(
                        invocation.Arguments.OfType<TC>().FirstOrDefault(),
                        ExtractDefaultArguments(implementingMethod, invocation));

                    if (caughtException != null && ShouldTrackExceptions(attribute))
                    {
                        // Uses the IDs just assigned to the telemetry so the exception correlates
                        // with the operation.
                        TrackException(caughtException, customProps, telemetry.Context.Operation.Id, telemetry.Context.Operation.ParentId);
                    }
                    TrackTelemetry(attribute, telemetry, customProps, success);
                }
            }
        }

        /// <summary>
        /// Variant for methods returning Task: Proceed only starts the work, so the returned task
        /// is awaited inside try to catch its faults and keep the operation open until it
        /// completes.
        /// </summary>
        public virtual async Task HandleAsync(IInvocation invocation, MethodInfo implementingMethod, T telemetry, TA attribute)
        {
            Exception caughtException = null;
            var success = true;
            var targetType = invocation.InvocationTarget.GetType();

            var operationTelemetry = telemetry as OperationTelemetry;
            if (operationTelemetry != null)
            {
                operationTelemetry.Name = System.String.Format("{0}/{1}", targetType.Name, implementingMethod.Name);
            }

            using (m_TelemetryClient.StartOperation(operationTelemetry))
            {
                var operationIds = SetOrGetOperationIdFromContext(
                    invocation.Arguments.OfType<TC>().FirstOrDefault(),
                    operationTelemetry.GetOperationId(),
                    operationTelemetry?.Context?.Operation?.ParentId);

                AssignOperationId(operationTelemetry, operationIds.Item1, operationIds.Item2);

                try
                {
                    invocation.Proceed();
                    // The cast relies on the intercepted method returning Task; there is no result
                    // to pass back.
                    await (Task)invocation.ReturnValue;
                }
                catch (Exception e)
                {
                    success = false;
                    caughtException = e;
                    throw;
                }
                finally
                {
                    var customProps = GetTelemetryParameters(
                        invocation.Arguments.OfType<TC>().FirstOrDefault(),
                        ExtractDefaultArguments(implementingMethod, invocation));

                    if (caughtException != null && ShouldTrackExceptions(attribute))
                    {
                        TrackException(caughtException, customProps, telemetry.Context.Operation.Id, telemetry.Context.Operation.ParentId);
                    }

                    TrackTelemetry(attribute, telemetry, customProps, success);
                }
            }
        }

        /// <summary>
        /// Same flow for Task&lt;TResult&gt;, handing the awaited result back to the caller.
        /// </summary>
        public virtual async Task<TResult> HandleAsync<TResult>(IInvocation invocation, MethodInfo implementingMethod, T telemetry, TA attribute)
        {
            Exception caughtException = null;
            var success = true;
            var targetType = invocation.InvocationTarget.GetType();

            var operationTelemetry = telemetry as OperationTelemetry;
            if (operationTelemetry != null)
            {
                operationTelemetry.Name = System.String.Format("{0}/{1}", targetType.Name, implementingMethod.Name);
            }

            using (m_TelemetryClient.StartOperation(operationTelemetry))
            {
                var operationIds = SetOrGetOperationIdFromContext(
                    invocation.Arguments.OfType<TC>().FirstOrDefault(),
                    operationTelemetry.GetOperationId(),
                    operationTelemetry?.Context?.Operation?.ParentId);

                AssignOperationId(operationTelemetry, operationIds.Item1, operationIds.Item2);

                try
                {
                    invocation.Proceed();
                    return await (Task<TResult>)invocation.ReturnValue;
                }
                catch (Exception e)
                {
                    success = false;
                    caughtException = e;
                    throw;
                }
                finally
                {
                    var customProps = GetTelemetryParameters(
                        invocation.Arguments.OfType<TC>().FirstOrDefault(),
                        ExtractDefaultArguments(implementingMethod, invocation));

                    if (caughtException != null && ShouldTrackExceptions(attribute))
                    {
                        TrackException(caughtException, customProps, telemetry.Context.Operation.Id, telemetry.Context.Operation.ParentId);
                    }

                    TrackTelemetry(attribute, telemetry, customProps, success);
                }
            }
            
        }

        /// <summary>
        /// Builds an ExceptionTelemetry at Error severity stamped with the current time and copies
        /// the parameters in; when operationId is given, a missing parent falls back to it, e.g.
        /// (abc, null) sets both Id and ParentId to abc.
        /// </summary>
        protected void TrackException(Exception caughtException, Dictionary<string, string> telemetryParameters, string operationId = null, string parentOperationId = null)
        {
            var operationExceptionTelemetry = new ExceptionTelemetry(caughtException)
            {
                Message = caughtException.Message,
                Timestamp = DateTimeOffset.Now,
                SeverityLevel = SeverityLevel.Error,
            };

            if (operationId != null)
            {
                operationExceptionTelemetry.Context.Operation.Id = operationId;
                operationExceptionTelemetry.Context.Operation.ParentId = parentOperationId ?? operationId;
            }

            // Null parameters, as returned when neither source has any, add nothing.
            if (telemetryParameters != null)
            {
                foreach (var parameter in telemetryParameters)
                {
                    operationExceptionTelemetry.Properties.Add(parameter.Key, parameter.Value);
                }
            }

            m_TelemetryClient.TrackException(operationExceptionTelemetry);
        }

        /// <summary>
        /// Reconciles IDs with the argument: IDs already in the collection win, and missing ones
        /// are filled from the operation, mutating the argument itself. E.g. collection (x, null)
        /// and operation (a, p) leaves the collection as (x, p) and returns (x, p).
        /// </summary>
        protected Tuple<string, string> SetOrGetOperationIdFromContext(ITelemetryParametersCollection telemetryParametersCollection, string operationId, string parentOperationId)
        {
            if (telemetryParametersCollection == null)
                return new Tuple<string, string>(operationId, parentOperationId);

            if (telemetryParametersCollection.OperationId == null)
            {
                telemetryParametersCollection.OperationId = operationId;
            }

            if (telemetryParametersCollection.ParentOperationId == null)
            {
                telemetryParametersCollection.ParentOperationId = parentOperationId;
            }
            
            return new Tuple<string, string>(telemetryParametersCollection.OperationId, telemetryParametersCollection.ParentOperationId);
        }

        private static void AssignOperationId(OperationTelemetry operationTelemetry, string operationId, string parentOperationId)
        {
            if(operationTelemetry == null)
                return;

            operationTelemetry.Context.Operation.Id = operationId;
            operationTelemetry.Context.Operation.ParentId = parentOperationId;
        }

        /// <summary>
        /// Merges the collection's properties with the default-argument values, the collection
        /// winning on a shared key. Null when both are absent; one side is returned as-is when the
        /// other is null. E.g. collection {A:1} and defaults {A:2, B:3} give {A:1, B:3}.
        /// </summary>
        protected Dictionary<string, string> GetTelemetryParameters(ITelemetryParametersCollection telemetryParametersCollection, Dictionary<string, string> defaultParameters)
        {
            var telemetryParametersFromCollection = telemetryParametersCollection?.CollectTelemetryProperties();

            if (defaultParameters == null && telemetryParametersFromCollection == null)
                return null;

            if (defaultParameters == null)
                return telemetryParametersFromCollection;

            if (telemetryParametersFromCollection == null)
                return defaultParameters;
            
            foreach (var defaultParameter in defaultParameters)
            {
                if (telemetryParametersFromCollection.ContainsKey(defaultParameter.Key) == false)
                    telemetryParametersFromCollection.Add(defaultParameter.Key, defaultParameter.Value);
            }

            return telemetryParametersFromCollection;
        }

        /// <summary>
        /// Picks parameters whose names are keys of m_DefaultTelemetryProperties and maps each
        /// one's property key to the argument at that position, rendered with ToString; a null
        /// argument gives a null value. E.g. map id -&gt; EntityId, method Get(int id, string name)
        /// called with (7, x) yields {EntityId: 7}.
        /// </summary>
        protected Dictionary<string, string> ExtractDefaultArguments(MethodInfo method, IInvocation invocation)
        {
            var paramsNeeded = method
                .GetParameters()
                .Where(x => m_DefaultTelemetryProperties.Keys.Contains(x.Name))
                .ToList();

            // Null rather than an empty dictionary, so GetTelemetryParameters can tell there are
            // no defaults.
            if (paramsNeeded.Any() == false)
                return null;

            return paramsNeeded
                .ToDictionary(parameterInfo => m_DefaultTelemetryProperties[parameterInfo.Name],
                    parameterInfo => invocation.Arguments[parameterInfo.Position]?.ToString());
        }
    }
}
