namespace Valdenex.Integrations.Agent
{
    public interface IConfiguration
    {
        string GetDataFolder();

        string GetInstrumentationKey();

        string GetAgentId();
    }
}
