/*
 * Runs setup through the data-folder step: with uninstall true it calls only that step's
 * UnInstall, otherwise its Install. AgentEntryPoint calls Execute with no argument, so the install
 * path runs at every start.
 */
using Valdenex.Common.Telemetry.Contracts.Attributes;

namespace Valdenex.Integrations.Agent.Setup
{
    public class SetupService : ISetupService
    {
        private readonly ICreateDataFolder m_CreateDataFolderStep;

        public SetupService(ICreateDataFolder createDataFolderStep)
        {
            m_CreateDataFolderStep = createDataFolderStep;
        }

        [RequestTelemetry]
        public void Execute(bool uninstall = false)
        {
            if (uninstall)
            {
                m_CreateDataFolderStep.UnInstall();
                return;
            }
            Install();
        }

        private void Install()
        {
            m_CreateDataFolderStep.Install();
        }
    }
}
