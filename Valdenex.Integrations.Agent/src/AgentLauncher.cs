/*
 * Thin wrapper that owns one AgentEntryPoint and forwards Start and Stop to it. The task returned
 * by Start ends only after Stop.
 */
using Valdenex.Integrations.Agent;
using System.Threading.Tasks;

namespace Valdenex.Integrations.Agent
{
    public class AgentLauncher
    {
        private readonly AgentEntryPoint m_AgentEntryPoint;

        public AgentLauncher()
        {
            m_AgentEntryPoint = new AgentEntryPoint();
        }

        public Task Start()
        {
            return m_AgentEntryPoint.Start();
        }

        public void Stop()
        {
            m_AgentEntryPoint.Stop();
        }
    }
}
