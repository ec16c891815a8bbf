// Example program for 007 (Valdenex.Integrations.Legacy.Common): with the integration agent
// running, it asks the agent for file and process work through the agent's data folder.
// Usage: mono AgentClientExample.exe [data folder]
using System;
using System.IO;
using System.Text;
using Valdenex.Integrations.Legacy.Common.Entities.Agent;
using Valdenex.Integrations.Legacy.Common.Services;

namespace AgentClientExample
{
    internal class Program
    {
        private static int Main(string[] args)
        {
            // The agent's data folder (its Configuration.GetDataFolder()) is the shared directory.
            var dataFolder = args.Length > 0
                ? args[0]
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Valdenex AS\IntegrationData");

            var heartBeat = new AgentHeartBeat();
            if (!heartBeat.HeartBeatExists(dataFolder))
            {
                Console.WriteLine("No agent heart beat in " + dataFolder + ". Is the agent running?");
                return 1;
            }

            var beat = heartBeat.GetBeat(dataFolder);
            Console.WriteLine($"Agent {beat.AgentName} {beat.AgentVersion}, user {beat.AgentUser}, last beat {beat.TimeStamp}");

            var settings = new ExampleSettings(dataFolder, beat);
            var files = new RemoteFileOperationService(settings, settings);
            var execution = new RemoteExecutionService(settings, settings);

            var workFolder = Path.Combine(Path.GetTempPath(), "agent-client-example");
            Directory.CreateDirectory(workFolder);
            var file = Path.Combine(workFolder, "example.txt");

            files.WriteFile(file, "Hello through the agent");
            Console.WriteLine("ReadFile: " + files.ReadFile(file));
            Console.WriteLine("FileExists: " + files.FileExists(file));
            Console.WriteLine("DirectoryExists: " + files.DirectoryExists(workFolder));
            Console.WriteLine("DeleteFile: " + files.DeleteFile(file) + ", exists afterwards: " + files.FileExists(file));

            // The agent writes the input file into its data folder, runs the program there and
            // removes the input file when the program has exited.
            var copy = Path.Combine(workFolder, "copy.txt");
            var exitCode = execution.Execute("/bin/sh", "-c \"cp example-input.txt '" + copy + "'\"",
                "example-input.txt", Encoding.UTF8.GetBytes("input for the program"), 65001);
            Console.WriteLine($"Execute: exit code {exitCode}, the program copied: {File.ReadAllText(copy)}");

            Console.WriteLine("ExecuteAsync /bin/sleep 2: " + execution.ExecuteAsync("/bin/sleep", "2"));
            Console.WriteLine("IsProcessRunning sleep: " + execution.IsProcessRunning("/bin/sleep"));

            Directory.Delete(workFolder, true);
            return 0;
        }
    }

    /// <summary>
    /// What a caller supplies: where the shared directory is, how the agent is named in errors,
    /// and how its own paths map to the agent's (here they are the same).
    /// </summary>
    internal class ExampleSettings : IPathRedirector, IRemoteExecutionSettings
    {
        private readonly HeartBeat m_Beat;

        public ExampleSettings(string dataFolder, HeartBeat beat)
        {
            RemoteDirctory = dataFolder;
            m_Beat = beat;
        }

        public string RemoteDirctory { get; }

        public string RemoteExeDirctory => RemoteDirctory;

        public string AgentName => m_Beat.AgentName;

        public string AgentVersion => m_Beat.AgentVersion;

        public string Redirect(string path) => path;

        public string RedirectArguments(string arguments) => arguments;
    }
}
