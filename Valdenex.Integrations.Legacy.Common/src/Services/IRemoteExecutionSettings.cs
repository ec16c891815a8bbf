/*
 * Supplies the directory where request files are exchanged and the agent name and version that
 * error messages report.
 */
namespace Valdenex.Integrations.Legacy.Common.Services
{
    public interface IRemoteExecutionSettings
    {
        string RemoteDirctory { get; }
        string RemoteExeDirctory { get; }

        string AgentName { get; }

        string AgentVersion { get; }
    }
}
