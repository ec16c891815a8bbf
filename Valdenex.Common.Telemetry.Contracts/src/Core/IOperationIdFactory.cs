/*
 * A contract for anything that supplies operation identifiers as strings.
 */
namespace Valdenex.Common.Telemetry.Contracts.Core {
    public interface IOperationIdFactory {
        string GetOperationId();
    }
}
