/*
 * Runs programs and checks for running processes on a machine served by an agent, using files in a
 * shared directory as the channel. Each call serializes a RemoteExecution to
 * RemoteDirctory\<guid>.exe.json or .pir.json. It then polls for the same path with "res"
 * appended, which the agent writes as a RemoteExecution with Result filled in. The executable path
 * is first passed through IPathRedirector, and redirected paths that start with idsystem\ lose
 * that prefix. A failure reported in the reply becomes a RemoteExecutionException, and a missing
 * reply becomes a TimeoutException.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Valdenex.Integrations.Legacy.Common.Constants;
using Valdenex.Integrations.Legacy.Common.Entities;
using Newtonsoft.Json;

namespace Valdenex.Integrations.Legacy.Common.Services
{
    public class RemoteExecutionService
    {
        /// <summary>
        /// Used for both the executable path and, in Execute, the argument string.
        /// </summary>
        private readonly IPathRedirector m_PathRedirector;
        /// <summary>
        /// Gives the exchange directory and the agent name and version quoted in exception
        /// messages.
        /// </summary>
        private readonly IRemoteExecutionSettings m_RemoteExecutionSettings;

        public RemoteExecutionService(IPathRedirector pathRedirector, IRemoteExecutionSettings remoteExecutionSettings)
        {
            m_PathRedirector = pathRedirector;
            m_RemoteExecutionSettings = remoteExecutionSettings;
        }

        public bool IsProcessRunning(string executable, CancellationToken cancellationToken = new CancellationToken())
        {
            // Starts with only the file name, e.g. C:\Tools\app.exe gives app.exe; unlike Execute,
            // an unredirected path still sends just this name.
            string targetFilename = new FileInfo(executable).Name;
            string redirectedExecutable = m_PathRedirector.Redirect(executable);
            // Substring(9) drops the nine-character idsystem\ prefix, e.g. idsystem\bin\app.exe
            // becomes bin\app.exe.
            if (redirectedExecutable != executable
                && redirectedExecutable.StartsWith("idsystem\\", StringComparison.OrdinalIgnoreCase))
            {
                targetFilename = redirectedExecutable.Substring(9);
            }

            RemoteExecution execution = new RemoteExecution
                                        {
                                            FilePath = targetFilename
                                        };

            // TrimStart turns "*.pir.json" into ".pir.json", so the request is
            // RemoteDirctory\<guid>.pir.json and the reply is the same path plus "res".
            string remoteExecutionFile = Path.Combine(m_RemoteExecutionSettings.RemoteDirctory,
                execution.Id + MarkerFileExtensions.PROCESS_RUNNING_OPERATION.TrimStart('*'));

            StringBuilder sb = new StringBuilder();
            using (StringWriter writer = new StringWriter(sb))
            {
                JsonSerializer serializer = JsonSerializer.Create();
                serializer.Serialize(writer, execution);
            }

            File.WriteAllText(remoteExecutionFile, sb.ToString());

            // The agent must reply within 1000 ms or a TimeoutException is thrown; a cancelled
            // token ends the wait with OperationCanceledException.
            WaitUntilReady(remoteExecutionFile, 1000, cancellationToken, "is process running");

            // The reply replaces the local request object, so Result comes only from the agent's
            // JSON.
            execution =
                JsonConvert.DeserializeObject<RemoteExecution>(
                    File.ReadAllText(remoteExecutionFile + "res"));

            // A set Error means the check itself failed; otherwise IsSuccess is returned directly
            // as the answer.
            if (execution.Result.Error != null)
            {
                throw new RemoteExecutionException("Check IsProcessRunning on: " + m_RemoteExecutionSettings.AgentName + " - " +
                                                   m_RemoteExecutionSettings.AgentVersion + " in folder " +
                                                   m_RemoteExecutionSettings.RemoteDirctory + " failed!\r\nDetails: " +
                                                   execution.Result.Error.ErrorMessage);
            }

            return execution.Result.IsSuccess;
        }

        /// <summary>
        /// Does not wait for exit: only the first 1000 ms are polled. Execute returns 0 or throws,
        /// so this yields true or an exception, and a reply that is not ready within that second
        /// raises a TimeoutException.
        /// </summary>
        public bool ExecuteAsync(string executable, string arguments, CancellationToken cancellationToken = new CancellationToken())
        {
            return Execute(executable, arguments, false, false, null, null, 0, cancellationToken) == 0;
        }

        /// <summary>
        /// Same as the overload above, but it ships an input file, whose bytes and code page travel
        /// inside the JSON request.
        /// </summary>
        public bool ExecuteAsync(string executable, string arguments, string inputFileName, byte[] inputFileBytes, int codePage, CancellationToken cancellationToken = new CancellationToken())
        {
            return Execute(executable, arguments, false, false, inputFileName, inputFileBytes, codePage, cancellationToken) == 0;
        }

        /// <summary>
        /// Waits for exit. After the first second it polls every 250 ms up to 400 × 150 = 60,000
        /// ms, or without limit when noTimeout is true, and the result is 0 on success.
        /// </summary>
        public int Execute(string executable, string arguments, bool noTimeout = false, CancellationToken cancellationToken = new CancellationToken())
        {
            return Execute(executable, arguments, true, noTimeout, null, null, 0, cancellationToken);
        }

        /// <summary>
        /// Input-file variant of the waiting Execute; the bytes are embedded in the request rather
        /// than written as a separate file.
        /// </summary>
        public int Execute(string executable, string arguments, string inputFileName, byte[] inputFileBytes, int codePage, bool noTimeout = false, CancellationToken cancellationToken = new CancellationToken())
        {
            return Execute(executable, arguments, true, noTimeout, inputFileName, inputFileBytes, codePage, cancellationToken);
        }

        /// <summary>
        /// Shared by all public Execute overloads. It returns 0 only through VerifyResult; every
        /// other outcome throws.
        /// </summary>
        private int Execute(string executable, string arguments, bool waitForExit, bool noTimeout, string inputFileName, byte[] inputFileBytes, int codePage, CancellationToken cancellationToken)
        {
            // This bare file name survives only when redirection changes the path without adding
            // the idsystem\ prefix, e.g. a redirect to D:\x\app.exe sends app.exe.
            string targetFilename = new FileInfo(executable).Name;

            string redirectedExecutable = m_PathRedirector.Redirect(executable);
            // For idsystem\ paths the remainder after the prefix is sent, keeping any subfolders.
            if (redirectedExecutable != executable
                && redirectedExecutable.StartsWith("idsystem\\", StringComparison.OrdinalIgnoreCase))
            {
                targetFilename = redirectedExecutable.Substring(9);
            }

            // An unredirected path is sent whole, e.g. C:\Tools\app.exe stays as it is, overriding
            // the bare name chosen above.
            if (redirectedExecutable == executable)
            {
                targetFilename = executable;
            }

            // Arguments are redirected separately from the executable, and WaitForExit tells the
            // agent which mode the caller uses.
            RemoteExecution execution = new RemoteExecution
                                        {
                                            FilePath = targetFilename,
                                            Parameters = m_PathRedirector.RedirectArguments(arguments),
                                            WaitForExit = waitForExit
                                        };

            // Only a non-null file name attaches a parameter file. The bytes are not checked, and
            // the code page is passed through as a number (the overloads without a file send 0 and
            // no file).
            if (inputFileName != null)
            {
                execution.ParameterFile = new ExecutionInputParameterFile()
                                          {
                                              InputFileName = inputFileName,
                                              CleanupInputFile = true,
                                              InputFileEncoding = codePage,
                                              InputFileBytes = inputFileBytes,
                                          };     
            }

            // The request is named RemoteDirctory\<guid>.exe.json, and the reply is the same name
            // with "res" appended.
            string remoteExecutionFile = Path.Combine(m_RemoteExecutionSettings.RemoteDirctory,
                execution.Id + MarkerFileExtensions.EXECUTE_OPERATION.TrimStart('*'));

            StringBuilder sb = new StringBuilder();
            using (StringWriter writer = new StringWriter(sb))
            {
                JsonSerializer serializer = JsonSerializer.Create();
                serializer.Serialize(writer, execution);
            }

            File.WriteAllText(remoteExecutionFile, sb.ToString());

            string remoteResultFile = remoteExecutionFile + "res";

            // First phase, used by both modes: poll every 20 ms for up to 1000 ms for the reply.
            if (WaitUntilExecuted(remoteResultFile, 1000, cancellationToken))
            {
                return VerifyResult(remoteResultFile);
            }

            // Second phase, only when waiting for exit. A call that does not wait falls straight
            // through to the TimeoutException below.
            if (waitForExit)
            {
                long waited = 0;

                // The limit adds up the delays rather than reading the clock, so 240 steps of 250
                // ms make 60,000 ms; with noTimeout only a reply or cancellation ends the loop.
                while (noTimeout || waited < RemoteOperationTimeouts.DEFAULT_TIMEOUT * 150)
                {
                    // Cancelling the token throws OperationCanceledException here instead of
                    // leaving the loop quietly.
                    Task.Delay(250, cancellationToken).Wait(cancellationToken);
                    waited += 250;

                    if (File.Exists(remoteResultFile))
                    {
                        return VerifyResult(remoteResultFile);
                    }
                }
            }

            // Reached when a call that does not wait gets no reply within the first second, or
            // when the waiting limit passes; the program may still have run.
            throw new TimeoutException("RunProcess on: " + m_RemoteExecutionSettings.AgentName + " - " + m_RemoteExecutionSettings.AgentVersion + " in folder " + m_RemoteExecutionSettings.RemoteDirctory + " did not return. The result of the process is unknown. Check the status of the agent for further details.");
        }

        /// <summary>
        /// Polls every 20 ms until the reply file (the request path plus "res") appears, and throws
        /// TimeoutException at the deadline. The check follows each delay, so even an immediate
        /// reply costs at least 20 ms.
        /// </summary>
        private void WaitUntilReady(string remoteExecutionPath, int timeout, CancellationToken cancellationToken, string operation)
        {
            DateTime timeoutDateTime = DateTime.Now.AddMilliseconds(timeout);

            while (timeoutDateTime > DateTime.Now)
            {
                Task.Delay(20, cancellationToken).Wait(cancellationToken);

                if (File.Exists(remoteExecutionPath + "res"))
                {
                    return;
                }
            }

            throw new TimeoutException("The " + operation + " operation was not verified by the agent within the given timeout.");
        }

        /// <summary>
        /// Same polling as WaitUntilReady, but it takes the reply path directly and returns false
        /// instead of throwing, so Execute can go on to its longer wait.
        /// </summary>
        private bool WaitUntilExecuted(string resultFilePath, int timeout, CancellationToken cancellationToken)
        {
            DateTime timeoutDateTime = DateTime.Now.AddMilliseconds(timeout);

            while (timeoutDateTime > DateTime.Now)
            {
                Task.Delay(20, cancellationToken).Wait(cancellationToken);

                if (File.Exists(resultFilePath))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Maps a reply to 0 or an exception. A nonzero exit code gives IsSuccess false in
        /// RemoteExecutionResult, so the exit code itself never reaches the caller.
        /// </summary>
        private int VerifyResult(string resultFile)
        {
            RemoteExecution execution = JsonConvert.DeserializeObject<RemoteExecution>(File.ReadAllText(resultFile));
            if (execution.Result.IsSuccess)
            {
                return 0;
            }

            // Error may be null, for example in a result built from a nonzero exit code, so ?.
            // keeps message building from throwing, and the details may then be empty.
            throw new RemoteExecutionException("RunProcess on: " + m_RemoteExecutionSettings.AgentName + " - " +
                m_RemoteExecutionSettings.AgentVersion + " in folder " +
                m_RemoteExecutionSettings.RemoteDirctory + " failed!\r\nDetails: " +
                execution.Result.Error?.ErrorMessage);
        }
    }
}
