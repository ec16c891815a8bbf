/*
 * Request and reply shapes for running a program through an agent. A RemoteExecution is serialized
 * into a request file and read back from the reply file with Result filled in. Each new instance
 * gets a fresh GUID Id, and that Id names its files.
 */
using System;

namespace Valdenex.Integrations.Legacy.Common.Entities
{
    public class RemoteExecution
    {
        public string Id { get; set; } = Guid.NewGuid().ToString();

        public string FilePath { get; set; }

        public string Parameters { get; set; }

        public bool WaitForExit { get; set; }

        public ExecutionInputParameterFile ParameterFile { get; set; }

        public RemoteExecutionResult Result { get; set; }
    }

    public class RemoteExecutionError
    {
        public RemoteExecutionError()
        {
        }

        public RemoteExecutionError(string exceptionMessage)
        {
            ErrorMessage = exceptionMessage;
        }

        public string ErrorMessage { get; set; }
    }

    public class RemoteExecutionResult
    {
        public RemoteExecutionResult()
        {
        }

        public RemoteExecutionResult(Exception exception)
        {
            IsSuccess = false;
            Error = new RemoteExecutionError(exception.Message);
        }

        public RemoteExecutionResult(int exitCode)
        {
            ExitCode = exitCode;
            // Only exit code 0 counts as success. Any other code leaves IsSuccess false and Error
            // null, so a plain nonzero exit carries no message.
            if(ExitCode == 0)
            {
                IsSuccess = true;
            }
        }

        public bool IsSuccess { get; set; }

        public int ExitCode { get; set; }

        public RemoteExecutionError Error { get; set; }
    }
}
