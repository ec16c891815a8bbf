/*
 * Runs an AgentLauncher as a Windows service. OnStart calls Start, which launches the agent on a
 * thread-pool task so OnStart returns at once; if that launch faults, the error goes to the
 * supplied callback and the service stops itself. OnStop stops the launcher.
 */
using System;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace Valdenex.Integrations.Agent
{
    public partial class WindowsServiceHost : ServiceBase
    {
        private readonly Action<Exception> m_LogStartupFailureAction;
        private readonly AgentLauncher m_AgentLauncher;

        public WindowsServiceHost(Action<Exception> logStartupFailureAction)
        {
            m_LogStartupFailureAction = logStartupFailureAction;
            InitializeComponent();
            // Set after InitializeComponent so it replaces the designer's "Service1".
            ServiceName = "Valdenex Integrations Agent";
            m_AgentLauncher = new AgentLauncher();
        }

        public void Start()
        {
            Task.Run(() =>
            {
                m_AgentLauncher.Start().ContinueWith(t =>
                {
                    if (!t.IsFaulted) return;
                    // Only the AggregateException's InnerException, the first wrapped error,
                    // reaches the log callback.
                    if (t.Exception != null)
                        m_LogStartupFailureAction(t.Exception.InnerException);
                    Stop();
                });
            });
        }

        protected override void OnStart(string[] args)
        {
            Start();
        }

        protected override void OnStop()
        {
            m_AgentLauncher.Stop();
        }
    }
}
