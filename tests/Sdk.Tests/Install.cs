using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sdk.Tests
{
    /// <summary>Paths of the Interactor stand-in, temporary installation folders and a test certificate.</summary>
    internal static class Install
    {
        /// <summary>
        /// Found by walking up from the test output folder to the one holding Clinic.slnx.
        /// </summary>
        public static readonly string Root = FindRoot();
        public static readonly string StandIn = Path.Combine(Root, "stubs", "Interactor");
        public static readonly string Loader = Path.Combine(StandIn, "bin", "Loader");

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(dir.FullName, "Clinic.slnx"))) dir = dir.Parent;
            return dir.FullName;
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), "sdktest-" + Guid.NewGuid().ToString("N"));
            // The bin subfolder is created up front because WISCBoot.ini is read from there.
            Directory.CreateDirectory(Path.Combine(path, "bin"));
            return path;
        }

        /// <summary>An installation whose WISCBoot.ini holds the given text.</summary>
        public static string WithBootIni(string ini)
        {
            string path = NewFolder();
            File.WriteAllText(Path.Combine(path, "bin", "WISCBoot.ini"), ini);
            return path;
        }

        /// <summary>Creates a P12 file (empty password) with openssl and returns its path.</summary>
        public static string MakeP12()
        {
            string dir = NewFolder();
            // The key is unencrypted (-nodes), and the certificate is valid for one day.
            Run("req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -days 1 -subj /CN=sdk-test", dir);
            // The empty export password matches the loaders' use. SHA1 with 3DES is used for both
            // key and MAC so that readers without the newer PKCS#12 algorithms can load the file.
            Run("pkcs12 -export -in cert.pem -inkey key.pem -out cert.p12 -passout pass: -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1", dir);
            return Path.Combine(dir, "cert.p12");
        }

        private static void Run(string args, string dir)
        {
            var psi = new ProcessStartInfo("openssl", args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardError = true };
            using (var p = Process.Start(psi))
            {
                // Standard error is read to the end before waiting, so a full pipe cannot stall
                // openssl.
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
            }
        }

        /// <summary>True while the process runs, waiting up to 5 s for a killed one to go.</summary>
        public static bool IsRunning(int pid, bool waitForExit = true)
        {
            // Polls at most 50 times at 100 ms, about 5 s. The inner call checks once without
            // waiting.
            for (int i = 0; waitForExit && i < 50 && IsRunning(pid, false); i++) System.Threading.Thread.Sleep(100);
            // Either exception means there is no such process any more.
            try { return !Process.GetProcessById(pid).HasExited; }
            catch (ArgumentException) { return false; }
            catch (InvalidOperationException) { return false; }
        }
    }
}
