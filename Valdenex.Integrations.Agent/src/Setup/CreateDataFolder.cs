/*
 * Install creates the data folder and a _Readme.txt note when the folder is missing, and every
 * Install then makes sure a hidden agent.id holding a random GUID exists. UnInstall deletes only
 * the readme. It leaves the folder and agent.id in place and, through its finally block, recreates
 * agent.id if the folder still exists.
 */
using System;
using System.IO;
using Valdenex.Common.Telemetry.Contracts.Attributes;

namespace Valdenex.Integrations.Agent.Setup
{
    public class CreateDataFolder : Setup, ICreateDataFolder
    {
        private readonly string m_DataFolder;

        public CreateDataFolder(IConfiguration configuration)
        {
            m_DataFolder = configuration.GetDataFolder();
        }

        [DependencyTelemetry(DependencyType = DepenencyType.FileSystem, Target = "FileSystem")]
        public override void Install()
        {
            // If the folder already exists, no readme is written and only the agent id is ensured.
            if (Directory.Exists(m_DataFolder))
            {
                AddAgentId();
                return;
            }
            Directory.CreateDirectory(m_DataFolder);
            File.WriteAllText(Path.Combine(m_DataFolder, $"_Readme.txt"), "Denne mappen brukes for å utveklse data mellom Valdenex Plenario og integrasjoner. Mappen må ikke slettes!");
            AddAgentId();
        }

        [DependencyTelemetry(DependencyType = DepenencyType.FileSystem, Target = "FileSystem")]
        public override void UnInstall()
        {
            try
            {
                if (!Directory.Exists(m_DataFolder))
                {
                    return;
                }

                string readmeFile = Path.Combine(m_DataFolder, $"_Readme.txt");
                if (File.Exists(readmeFile))
                {
                    File.Delete(readmeFile);
                }
            }
            finally
            {
                // Runs even after an early return or an exception, so uninstalling keeps the agent
                // id.
                AddAgentId();
            }
        }

        private void AddAgentId()
        {
            if (!Directory.Exists(m_DataFolder))
            {
                return;
            }

            string agentIdFile = Path.Combine(m_DataFolder, $"agent.id");
            // An existing id is never overwritten, so the agent keeps the same id across restarts
            // and reinstalls.
            if (!File.Exists(agentIdFile))
            {
                File.WriteAllText(agentIdFile, Guid.NewGuid().ToString());
            }

            // SetAttributes replaces every attribute with Hidden.
            File.SetAttributes(agentIdFile, FileAttributes.Hidden);
        }

    }
}
