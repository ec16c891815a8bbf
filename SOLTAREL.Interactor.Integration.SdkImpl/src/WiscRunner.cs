/*
 * Starts and owns an external "wisc.exe" process found in a given directory. Start builds the
 * start info from Executable, Arguments and WorkingDirectory and keeps the resulting Process.
 * Dispose kills the process if it is still running and releases it.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    public interface IWiscRunner : IDisposable
    {
        void Start();
        Process Process { get; }
    }

    public class WiscRunner : IWiscRunner
    {
        /// <summary>
        /// 30000 ms is 30 seconds. It is the starting value of ExitTimeoutInMillisecond.
        /// </summary>
        public static readonly int DefaultTimeout = 30000;
        public Process Process { get; private set; }
        public string Executable { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
        public int ExitTimeoutInMillisecond { get; set; }

        public WiscRunner(string path)
        {
            ExitTimeoutInMillisecond = DefaultTimeout;
            // The executable name is fixed, so only its directory comes from the caller.
            Executable = Path.Combine(path, "wisc.exe");
        }
        private ProcessStartInfo CreateProcessStartInfo()
        {
            var psi = new ProcessStartInfo(Executable, Arguments)
                          {
                              WindowStyle = ProcessWindowStyle.Normal,
                              CreateNoWindow = false,

                          };

            psi.WorkingDirectory = WorkingDirectory;

            return psi;
        }

        public void Dispose()
        {
            // The process is killed while it is still running, and released either way.
            if (Process != null)
            {
                if (!Process.HasExited)
                {
                    Process.Kill();
                }
                Process.Dispose();
                Process = null;
            }
        }

        public void Start()
        {
            ProcessStartInfo processStartInfo = CreateProcessStartInfo();
            // Calling Start again replaces the stored Process. The earlier one is then not
            // disposed by Dispose.
            Process = Process.Start(processStartInfo);
        }
    }
}
