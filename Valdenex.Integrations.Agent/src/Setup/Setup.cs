/*
 * Base class for setup steps, each providing an install and an uninstall action.
 */
namespace Valdenex.Integrations.Agent.Setup
{
    public abstract class Setup
    {
        public abstract void Install();

        public abstract void UnInstall();
    }
}
