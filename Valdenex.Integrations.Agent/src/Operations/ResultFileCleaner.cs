using System;
using System.IO;
using System.Threading;
using Valdenex.Common.Telemetry.Contracts.Attributes;
using Valdenex.Integrations.Agent.Extensions;
using log4net;

namespace Valdenex.Integrations.Agent.Operations
{
    /// <summary>
    /// Removes result files ("...res") that the clients left in the data folder once they are
    /// older than the given age; a client reads its result at once, so these are stale.
    /// </summary>
    public class ResultFileCleaner : IResultFileCleaner
    {
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");
        private static readonly TimeSpan MaxResultAge = new TimeSpan(0, 10, 0);
        private readonly IConfiguration m_Configuration;

        public ResultFileCleaner(IConfiguration configuration)
        {
            m_Configuration = configuration;
        }

        [DependencyTelemetry(DependencyType = DepenencyType.FileSystem, Target = "FileSystem/Cleanup")]
        public void Execute(CancellationToken token)
        {
            foreach (var resultFile in Directory.GetFiles(m_Configuration.GetDataFolder(), "*res"))
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (DateTime.Now - File.GetLastWriteTime(resultFile) < MaxResultAge)
                {
                    continue;
                }

                Logger.Info($"Removing stale result file {resultFile}.");
                if (!FileHelpers.SafeDelete(resultFile, token))
                {
                    Logger.Error($"Failed to delete file: {resultFile}. File permissions are wrong. Please reinstall the agent.");
                }
            }
        }
    }
}
