using System;
using System.IO;
using System.Reflection;
using System.Security.Principal;

namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    public class Logger
    {
        /// <summary>
        /// A new value for each Logger instance, so lines from different instances can be told
        /// apart in one file.
        /// </summary>
        private readonly string sdkSession = Guid.NewGuid().ToString();
        private string SDK_LOG_ENABLED_FILENAME = "sdklogenabled.file";
        private string SDK_LOG_FILENAME = "sdklog.log";
        private string logFileName;
        private string userName;
        private string machineName;

        public bool LogEnabled { get; private set; }

        public void Initialize(string installationPath)
        {
            var logEnabledFilePath = Path.Combine(Path.Combine(Path.Combine(installationPath, "data"),"config"), SDK_LOG_ENABLED_FILENAME);
            // Logging turns on only while the marker file is less than 7 days old. Touching the
            // file renews the period.
            LogEnabled = File.Exists(logEnabledFilePath) && File.GetLastWriteTime(logEnabledFilePath).AddDays(7) > DateTime.Today;
            if (!LogEnabled)
            {
                return;
            }
            logFileName = Path.Combine(Path.Combine(installationPath, "logs"), SDK_LOG_FILENAME);
            // Creates the logs folder so that later appends do not fail.
            Directory.CreateDirectory(Path.GetDirectoryName(logFileName));
            var windowsIdentity = WindowsIdentity.GetCurrent();
            // The user name stays null when there is no identity, and it is then logged as empty.
            if (windowsIdentity != null)
            {
                userName = windowsIdentity.Name;
            }
            machineName = Environment.MachineName;
            var assembly = Assembly.GetAssembly(typeof (IntegrationPoint));

            Log(string.Format("SdkLogger initialized. Assembly: {0}, version: {1}", assembly.Location,
                assembly.GetName().Version));
        }

        public void Log(string message)
        {
            if (!LogEnabled)
            {
                return;
            }
            // Time uses the round-trip "O" format. WriteLine adds a second line break after the
            // "\n".
            var data = string.Format("{0} SdkSession=\"{1}\" Machine=\"{2}\" UserName=\"{3}\" {4}\n", 
                DateTime.Now.ToString("O"), sdkSession, machineName, userName, message);

            try
            {
                // Opens and closes the file for every message. FileShare.Write lets other writers
                // append at the same time.
                using (var stream = new FileStream(logFileName, FileMode.Append, FileAccess.Write, FileShare.Write))
                {
                    using (var streamWriter = new StreamWriter(stream))
                    {
                        streamWriter.WriteLine(data);
                    }
                }
            }
            catch
            {
            }
        }
    }
}
