namespace Valdenex.Integrations.Agent.Setup
{
    public interface ISetupService
    {
        /// <summary>
        /// Uninstall removes _Readme.txt, keeps agent.id and creates no missing folder.
        /// </summary>
        void Execute(bool uninstall = false);
    }
}
