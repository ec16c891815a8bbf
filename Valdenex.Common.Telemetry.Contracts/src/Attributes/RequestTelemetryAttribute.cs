/*
 * A method-level attribute with a single exception-tracking flag, which stays true unless it is
 * set to false.
 */
using System;

namespace Valdenex.Common.Telemetry.Contracts.Attributes
{

    [AttributeUsage(AttributeTargets.Method)]
    public class RequestTelemetryAttribute : Attribute
    {
        public bool EnableExceptionTracking { get; set; } = true;

    }
}
