using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Threading;
using Kjs.AppLife.Update.Controller;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Valdenex.Integrations.Agent;
using Valdenex.Integrations.Agent.Agents;
using Valdenex.Integrations.Agent.Extensions;
using Valdenex.Integrations.Agent.Operations;
using Valdenex.Integrations.Agent.Setup;
using Valdenex.Integrations.Legacy.Common.Services;
using Xunit;

namespace Agent.Tests
{
    /// <summary>
    /// 007's client services against the running agent's executors, all through the shared data folder.
    /// </summary>
    public class AgentTests : IClassFixture<AgentFixture>, IDisposable
    {
        private readonly AgentFixture m_Agent;
        private readonly string m_Work;
        private readonly RemoteFileOperationService m_Files;
        private readonly RemoteExecutionService m_Execution;

        public AgentTests(AgentFixture agent)
        {
            m_Agent = agent;
            // Each test gets its own folder under the fixture root, deleted in Dispose.
            m_Work = Path.Combine(agent.Root, "work-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_Work);
            var settings = new ClientSettings(agent.DataFolder);
            m_Files = new RemoteFileOperationService(settings, settings);
            m_Execution = new RemoteExecutionService(settings, settings);
        }

        public void Dispose()
        {
            Directory.Delete(m_Work, true);
        }

        /// <summary>
        /// The executor answers before it removes the request, so the removal is awaited briefly.
        /// </summary>
        private string[] RequestFiles()
        {
            // Waits up to 2 s for requests to go. Results end in .jsonres and are not counted. Any
            // leftovers are returned for the assertion.
            SpinWait.SpinUntil(() => Directory.GetFiles(m_Agent.DataFolder, "*.json").Length == 0, 2000);
            return Directory.GetFiles(m_Agent.DataFolder, "*.json");
        }

        [Fact]
        public void Setup_CreatesTheDataFolderWithItsReadme()
        {
            Assert.True(File.Exists(Path.Combine(m_Agent.DataFolder, "_Readme.txt")));
            // Executors are resolved as telemetry proxies of their interfaces.
            Assert.IsNotType<RemoteFileReader>(m_Agent.Container.GetInstance<IRemoteFileReader>());
        }

        [Fact]
        public void Heart_WritesTheBeatThatTheClientReads()
        {
            var beats = new AgentHeartBeat();

            // Reads the beat the fixture's heart wrote.
            var beat = beats.GetBeat(m_Agent.DataFolder);

            Assert.True(beats.HeartBeatExists(m_Agent.DataFolder));
            Assert.Equal(Environment.MachineName, beat.AgentName);
            Assert.Equal(typeof(ApplicationRegistry).Assembly.GetName().Version.ToString(), beat.AgentVersion);
            Assert.Equal(Environment.UserName, beat.AgentUser);
            Assert.True(DateTime.Now - beat.TimeStamp < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void Heart_CallsItsActionWhenItCanNoLongerBeat()
        {
            // Setup is not run, so this data folder never exists and the heart cannot beat.
            var container = ApplicationRegistry.Register(new TestConfiguration(Path.Combine(m_Work, "missing")));
            var failed = false;

            using (var heart = container.GetInstance<IHeart>())
            {
                heart.Start(CancellationToken.None, () => failed = true);
            }

            Assert.True(failed);
        }

        [Fact]
        public void FileOperations_RunThroughTheAgent()
        {
            var target = Path.Combine(m_Work, "out.txt");

            // Each call is a request file that an agent executor answers through the data folder.
            m_Files.WriteFile(target, "hello agent");

            Assert.Equal("hello agent", File.ReadAllText(target));
            Assert.Equal("hello agent", m_Files.ReadFile(target));
            Assert.True(m_Files.FileExists(target));
            Assert.True(m_Files.DirectoryExists(m_Work));
            Assert.True(m_Files.DeleteFile(target));
            Assert.False(File.Exists(target));
            Assert.False(m_Files.FileExists(target));
            Assert.False(m_Files.DirectoryExists(Path.Combine(m_Work, "none")));
            // No request may stay behind after success or failure.
            Assert.Empty(RequestFiles());
        }

        [Theory]
        [InlineData("")]
        [InlineData("idsystem")]
        public void ReadFile_OfANameReadsTheSharedFolderOrItsIdsystemFolder(string folder)
        {
            var name = "direct-" + Guid.NewGuid().ToString("N") + ".txt";
            Directory.CreateDirectory(Path.Combine(m_Agent.DataFolder, folder));
            File.WriteAllText(Path.Combine(m_Agent.DataFolder, folder, name), "shared");

            Assert.Equal("shared", m_Files.ReadFile(name));
        }

        [Fact]
        public void ReadFile_OfAMissingFileFails()
        {
            var exception = Assert.Throws<RemoteExecutionException>(() => m_Files.ReadFile(Path.Combine(m_Work, "missing.txt")));

            // The failure message names the agent, taken from ClientSettings.AgentName.
            Assert.Contains("test-agent", exception.Message);
            Assert.Empty(RequestFiles());
        }

        [Fact]
        public void WriteFile_ToAMissingFolderFails()
        {
            Assert.Throws<RemoteExecutionException>(() => m_Files.WriteFile(Path.Combine(m_Work, "none", "out.txt"), "x"));
        }

        [Fact]
        public void Paths_AreExpandedAndRootedInTheDataFolder()
        {
            // The variable is process-wide, so the agent, running in this process, expands it too.
            Environment.SetEnvironmentVariable("AGENT_TEST_SUBFOLDER", "expanded");
            Directory.CreateDirectory(Path.Combine(m_Agent.DataFolder, "expanded"));
            File.WriteAllText(Path.Combine(m_Agent.DataFolder, "expanded", "in.txt"), "x");

            Assert.True(m_Files.FileExists(Path.Combine("%AGENT_TEST_SUBFOLDER%", "in.txt")));
            // %AGENT_TEST_SUBFOLDER% expands to expanded, then roots to /data/expanded. An already
            // rooted path is left as it is.
            Assert.Equal(Path.Combine("/data", "expanded"), FileHelpers.RootUnRootedPath(FileHelpers.ExpandEnvironmentVariables("%AGENT_TEST_SUBFOLDER%"), "/data"));
            Assert.Equal("/abs/file", FileHelpers.RootUnRootedPath("/abs/file", "/data"));
        }

        [Fact]
        public void Execute_RunsTheProgramWithItsInputFile()
        {
            var copy = Path.Combine(m_Work, "copy.txt");
            // The bytes are in code page 1252, so the input must arrive unchanged rather than
            // re-encoded.
            var input = Encoding.GetEncoding(1252).GetBytes("æøå input");

            // cp names input.txt relatively, so it works only if the program runs where the input
            // was written.
            var exitCode = m_Execution.Execute("/bin/sh", "-c \"cp input.txt '" + copy + "'\"", "input.txt", input, 1252);

            Assert.Equal(0, exitCode);
            Assert.Equal(input, File.ReadAllBytes(copy));
            // The input file is removed after the run.
            Assert.False(File.Exists(Path.Combine(m_Agent.DataFolder, "input.txt")));
            Assert.True(m_Execution.ExecuteAsync("/bin/sh", "-c \"exit 0\""));
        }

        [Theory]
        [InlineData("/bin/sh", "-c \"exit 3\"")]
        [InlineData("/no/such/program", "")]
        public void Execute_OfAFailingProgramThrows(string program, string arguments)
        {
            // Both a nonzero exit and a missing program throw.
            Assert.Throws<RemoteExecutionException>(() => m_Execution.Execute(program, arguments));
        }

        [Fact]
        public void IsProcessRunning_FindsARunningProcessByName()
        {
            using (var sleep = Process.Start(new ProcessStartInfo("/bin/sleep", "10") { UseShellExecute = false }))
            {
                try
                {
                    Assert.True(m_Execution.IsProcessRunning("/bin/sleep"));
                    // A random suffix keeps this from matching a real process.
                    Assert.False(m_Execution.IsProcessRunning("/bin/no-such-process-" + Guid.NewGuid().ToString("N").Substring(0, 6)));
                }
                finally
                {
                    sleep.Kill();
                }
            }
        }

        [Fact]
        public void Cleanup_RemovesStaleResultFiles()
        {
            // Both are named like result files. Only the one made an hour old should be removed.
            var stale = Path.Combine(m_Agent.DataFolder, "stale.fex.jsonres");
            var fresh = Path.Combine(m_Agent.DataFolder, "fresh.fex.jsonres");
            File.WriteAllText(stale, "{}");
            File.WriteAllText(fresh, "{}");
            File.SetLastWriteTime(stale, DateTime.Now.AddHours(-1));
            // A separate cleanup agent, cancelled by this test alone.
            var container = ApplicationRegistry.Register(m_Agent.Configuration);

            using (var cancellation = new CancellationTokenSource())
            {
                container.GetInstance<ICleanupAgent>().Start(cancellation.Token);
                // Allows up to 3 s for a cleanup pass.
                SpinWait.SpinUntil(() => !File.Exists(stale), 3000);
                cancellation.Cancel();
            }

            Assert.False(File.Exists(stale));
            Assert.True(File.Exists(fresh));
        }

        [Theory]
        [InlineData("Updates", "No updates found.")]
        [InlineData(null, "Update failed.")]
        public void UpdateCheck_AsksTheUpdateControllerAndLogsFailures(string updateLocation, string expected)
        {
            // A null UpdateLocation makes the check fail, and that must be logged as "Update
            // failed."
            var entryPoint = new AgentEntryPoint();
            var log = new MemoryAppender();
            ((Hierarchy)LogManager.GetRepository(typeof(AgentEntryPoint).Assembly)).Root.AddAppender(log);
            // The field and the method are reached by name. Renaming either breaks this test at
            // run time, not at compile time.
            typeof(AgentEntryPoint).GetField("m_UpdateController", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(entryPoint, new UpdateController { UpdateLocation = updateLocation });

            typeof(AgentEntryPoint).GetMethod("OnRefreshTimerElapsed", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(entryPoint, null);

            Assert.Contains(log.GetEvents(), e => e.RenderedMessage.StartsWith(expected));
        }

        [Fact]
        public void InstallWritesTheAgentId_UninstallRemovesTheReadme()
        {
            var configuration = new TestConfiguration(Path.Combine(m_Work, "data"));
            var setup = ApplicationRegistry.Register(configuration).GetInstance<ISetupService>();
            setup.Execute();
            string installedId = configuration.GetAgentId();

            setup.Execute(uninstall: true);

            Assert.False(File.Exists(Path.Combine(configuration.GetDataFolder(), "_Readme.txt")));
            // The id survives uninstall and is a GUID.
            Assert.Equal(installedId, configuration.GetAgentId());
            Assert.True(Guid.TryParse(installedId, out _));

            // Uninstalling from a folder that never existed must not create it.
            ApplicationRegistry.Register(new TestConfiguration(Path.Combine(m_Work, "absent"))).GetInstance<ISetupService>().Execute(uninstall: true);
            Assert.False(Directory.Exists(Path.Combine(m_Work, "absent")));
        }

        [Fact]
        public void ClientTimesOutWhenNoAgentAnswers()
        {
            // No agent watches m_Work, so these requests are never answered.
            var settings = new ClientSettings(m_Work);

            Assert.Throws<TimeoutException>(() => new RemoteFileOperationService(settings, settings).FileExists("any.txt"));
            Assert.Throws<TimeoutException>(() => new RemoteExecutionService(settings, settings).IsProcessRunning("any"));
        }
    }
}
