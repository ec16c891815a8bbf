/*
 * Translates a path, or a whole argument string, before it is sent to the agent.
 */
namespace Valdenex.Integrations.Legacy.Common.Services
{
    public interface IPathRedirector
    {
        string Redirect(string path);
        string RedirectArguments(string arguments);
    }
}
