using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Proxy.Tests
{
    /// <summary>
    /// Starts the proxy program the way its user does (mono, MONO_IOMAP=all) in a fresh working folder.
    /// </summary>
    internal sealed class ProxyRunner : IDisposable
    {
        /// <summary>
        /// The proxy executable is expected next to the test assembly.
        /// </summary>
        public static readonly string BinFolder = AppDomain.CurrentDomain.BaseDirectory;

        public readonly string WorkFolder = Path.Combine(Path.GetTempPath(), "proxytest-" + Guid.NewGuid().ToString("N"));

        public ProxyRunner()
        {
            Directory.CreateDirectory(WorkFolder);
        }

        public static string ProjectRoot
        {
            get
            {
                var folder = new DirectoryInfo(BinFolder);
                // Walks up to the folder holding Clinic.slnx. If none is found, Parent becomes
                // null at the root and FullName throws.
                while (!File.Exists(Path.Combine(folder.FullName, "Clinic.slnx")))
                {
                    folder = folder.Parent;
                }
                return folder.FullName;
            }
        }

        public static int FreePort()
        {
            // Port 0 makes the OS pick a free loopback port. The listener is stopped so the
            // catalog server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string CopyExample(string name)
        {
            var target = Path.Combine(WorkFolder, name);
            File.Copy(Path.Combine(ProjectRoot, "examples", "InteractorProxy", name), target);
            return target;
        }

        public int Run(string arguments, int timeoutSeconds = 60)
        {
            // Only the program path is quoted. Arguments go through as given, so a value with a
            // space becomes two arguments.
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(BinFolder, "Valdenex.Interactor.Proxy.exe") + "\" " + arguments)
            {
                WorkingDirectory = WorkFolder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var process = Process.Start(start))
            {
                // Both streams are redirected and drained asynchronously, so a full pipe buffer
                // cannot block the proxy.
                process.OutputDataReceived += (s, e) => { };
                process.ErrorDataReceived += (s, e) => { };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // A proxy that does not exit is killed, so no process outlives the test.
                if (!process.WaitForExit(timeoutSeconds * 1000))
                {
                    process.Kill();
                    throw new TimeoutException("The proxy did not exit by itself within " + timeoutSeconds + " s");
                }
                // The parameterless wait also lets the asynchronous output handlers finish.
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public void Dispose()
        {
            try
            {
                // Files still held open leave the folder behind rather than failing the test.
                Directory.Delete(WorkFolder, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
