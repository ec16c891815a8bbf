using System;

namespace Valdenex.Integrations.Legacy.Common.Entities
{
    public class RemoteFileOperation
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();

        public string FilePath { get; set; }

        public string PayloadReference { get; set; }

        public RemoteFileOperationResult Result { get; set; }
    }

    public class RemoteFileOperationResult
    {
        public RemoteFileOperationResult()
        {
        }

        public RemoteFileOperationResult(Exception exception)
        {
            ErrorMessage = exception?.Message;
            // A null exception gives success with no message; otherwise the message is kept and
            // IsSuccess becomes false.
            IsSuccess = exception == null;
        }
        
        /// <summary>
        /// Defaults to true, so a reply whose JSON omits IsSuccess reads as success.
        /// </summary>
        public bool IsSuccess { get; set; } = true;

        public string ErrorMessage { get; set; }
    }
}
