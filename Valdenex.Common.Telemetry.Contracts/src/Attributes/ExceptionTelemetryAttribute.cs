/*
 * A method-level attribute that holds one exception Type, set through TrackForExceptionType.
 */
using System;

namespace Valdenex.Common.Telemetry.Contracts.Attributes
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExceptionTelemetryAttribute : Attribute
    {
        public Type TrackForExceptionType { get; set; }

    }
}
