/*
 * Entry point for the Windows service. It runs WindowsServiceHost under the service control
 * manager and writes fatal startup errors to the console and the Application event log. The host
 * receives the same error-logging method.
 */
using System;
using System.ServiceProcess;
using Valdenex.Integrations.Agent;
using log4net.Config;
using SimpleInjector;

namespace Valdenex.Integrations.Agent
{
    class Program
    {
        static void Main()
        {
            try
            {
                // ServiceBase.Run blocks until the service stops.
                ServiceBase.Run(new ServiceBase[] { new WindowsServiceHost(LogToEventLog) });
            }
            catch (Exception exception)
            {
                LogToEventLog(exception);
                throw;
            }
        }

        private static void LogToEventLog(Exception exception)
        {
            Console.WriteLine($"FATAL: Failed to start service. Details: {exception}");
            // The event source must exist before WriteEntry. On first use it is created under the
            // Application log.
            if (!System.Diagnostics.EventLog.SourceExists("Valdenex.Integrations.Agent"))
            {
                System.Diagnostics.EventLog.CreateEventSource("Valdenex.Integrations.Agent", "Application");
            }

            string message = $"Service failed to start.\r\n{exception}";
            System.Diagnostics.EventLog.WriteEntry("Valdenex.Integrations.Agent", message, System.Diagnostics.EventLogEntryType.Error, 500);
        }
    }
}
