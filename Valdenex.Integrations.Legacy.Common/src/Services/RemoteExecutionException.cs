using System;

namespace Valdenex.Integrations.Legacy.Common.Services
{
    /// <summary>
    /// Thrown when the agent answered a request with a failed result.
    /// </summary>
    public class RemoteExecutionException : Exception
    {
        public RemoteExecutionException(string message) : base(message)
        {
        }
    }
}
