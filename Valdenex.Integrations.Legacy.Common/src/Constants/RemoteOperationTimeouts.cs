/*
 * Millisecond timeouts for agent replies; RemoteExecutionService multiplies DEFAULT_TIMEOUT by 150
 * for process waits.
 */
namespace Valdenex.Integrations.Legacy.Common.Constants
{
    public class RemoteOperationTimeouts
    {
        public const int READ_TIMEOUT = 500;
        public const int WRITE_TIMEOUT = 500;
        public const int DEFAULT_TIMEOUT = 400;
    }
}
