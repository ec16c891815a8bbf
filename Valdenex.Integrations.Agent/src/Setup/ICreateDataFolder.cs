namespace Valdenex.Integrations.Agent.Setup
{
    public interface ICreateDataFolder
    {
        void Install();

        void UnInstall();
    }
}
