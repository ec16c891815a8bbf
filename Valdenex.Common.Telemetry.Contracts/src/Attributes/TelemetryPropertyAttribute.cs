/*
 * Marks a property for TelemetryPropertiesCollector. Setting Recursive flattens the marked
 * properties of its value instead of storing the value itself.
 */
using System;

namespace Valdenex.Common.Telemetry.Contracts.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TelemetryPropertyAttribute : Attribute
    {
        public bool Recursive { get; set; } = false;
    }
}
