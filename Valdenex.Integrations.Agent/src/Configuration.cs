/*
 * Supplies fixed settings: the data folder under the machine-wide common application data
 * directory, the telemetry instrumentation key, and the agent id stored in that folder.
 */
using System;
using System.IO;

namespace Valdenex.Integrations.Agent
{
    public class Configuration : IConfiguration
    {
        public string GetDataFolder()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Valdenex AS\IntegrationData");
        }

        public string GetInstrumentationKey()
        {
            return "<instrumentation-key>";
        }

        public string GetAgentId()
        {
            // File.ReadAllText throws if agent.id is absent. The setup step CreateDataFolder
            // creates this file.
            return File.ReadAllText(Path.Combine(GetDataFolder(), "agent.id"));
        }
    }
}
