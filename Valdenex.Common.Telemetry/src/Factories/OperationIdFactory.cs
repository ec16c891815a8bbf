/*
 * Produces an operation ID from the Id of a newly constructed RequestTelemetry, throwing
 * ArgumentException named OperationId when that Id is null, empty or whitespace.
 */
using Valdenex.Common.Telemetry.Contracts.Core;
using System;
using Microsoft.ApplicationInsights.DataContracts;

namespace Valdenex.Common.Telemetry.Factories
{
    public class OperationIdFactory : IOperationIdFactory
    {
        private const string OPERATIONID = "OperationId";

        public string GetOperationId()
        {
            var telemetry = new RequestTelemetry();

            var id = telemetry.Id;
            if (string.IsNullOrWhiteSpace(id))
            {
                throw new ArgumentException($"{OPERATIONID} cannot be empty.", OPERATIONID);
            }

            return id;
        }
    }
}
