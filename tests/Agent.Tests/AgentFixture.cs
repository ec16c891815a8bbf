using System;
using System.IO;
using System.Threading;
using SimpleInjector;
using Valdenex.Integrations.Agent;
using Valdenex.Integrations.Agent.Agents;
using Valdenex.Integrations.Agent.Setup;
using Valdenex.Integrations.Legacy.Common.Services;

namespace Agent.Tests
{
    /// <summary>
    /// The agent as AgentEntryPoint starts it, on a temp data folder; telemetry has no key, so
    /// nothing is sent.
    /// </summary>
    public class AgentFixture : IDisposable
    {
        /// <summary>
        /// Each fixture gets a fresh folder, so runs do not share request or result files.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "agent-" + Guid.NewGuid().ToString("N"));
        public readonly TestConfiguration Configuration;
        public readonly Container Container;
        public readonly CancellationTokenSource Cancellation = new CancellationTokenSource();
        public readonly IHeart Heart;

        public AgentFixture()
        {
            Configuration = new TestConfiguration(Path.Combine(Root, "IntegrationData"));
            Container = ApplicationRegistry.Register(Configuration);
            // Setup comes first, because a heart whose data folder is missing fails (see
            // Heart_CallsItsActionWhenItCanNoLongerBeat).
            Container.GetInstance<ISetupService>().Execute();
            Heart = Container.GetInstance<IHeart>();
            Container.GetInstance<IRemoteExecutionAgent>().Start(Cancellation.Token);
            Container.GetInstance<IRemoteFileOperationAgent>().Start(Cancellation.Token);
            Container.GetInstance<ICleanupAgent>().Start(Cancellation.Token);
            // A failing heart is ignored here.
            Heart.Start(Cancellation.Token, () => { });
        }

        public string DataFolder => Configuration.GetDataFolder();

        public void Dispose()
        {
            // Stop the agents and the heart, then give them 100 ms to let go of files before the
            // folder is deleted.
            Cancellation.Cancel();
            Heart.Dispose();
            Thread.Sleep(100);
            Directory.Delete(Root, true);
        }
    }

    public class TestConfiguration : IConfiguration
    {
        private readonly string m_DataFolder;

        public TestConfiguration(string dataFolder)
        {
            m_DataFolder = dataFolder;
        }

        public string GetDataFolder() => m_DataFolder;

        public string GetInstrumentationKey() => string.Empty;

        /// <summary>
        /// Read on each call, and throws until setup has written agent.id.
        /// </summary>
        public string GetAgentId() => File.ReadAllText(Path.Combine(m_DataFolder, "agent.id"));
    }

    /// <summary>
    /// A caller's settings: the agent's data folder is the shared directory; paths pass unchanged.
    /// </summary>
    public class ClientSettings : IPathRedirector, IRemoteExecutionSettings
    {
        public ClientSettings(string remoteDirectory)
        {
            RemoteDirctory = remoteDirectory;
        }

        public string RemoteDirctory { get; }
        public string RemoteExeDirctory => RemoteDirctory;
        public string AgentName => "test-agent";
        public string AgentVersion => "1.0";
        /// <summary>
        /// Paths pass through unchanged, so the agent sees the caller's paths as given.
        /// </summary>
        public string Redirect(string path) => path;
        public string RedirectArguments(string arguments) => arguments;
    }
}
