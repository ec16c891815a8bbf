/*
 * A contract for a context that carries an operation id, a parent operation id and a map of string
 * properties.
 */
using System.Collections.Generic;

namespace Valdenex.Common.Telemetry.Contracts.Core
{
    public interface ITelemetryParametersCollection
    {
        string OperationId { get; set; }

        string ParentOperationId { get; set; }

        Dictionary<string, string> CollectTelemetryProperties();
    }
}
