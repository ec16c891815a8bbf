/*
 * Defines a single bracketed placeholder token as a constant string.
 */
namespace Valdenex.Integrations.Legacy.Common.Constants
{
    public static class PathToken
    {
        public const string PLACEHOLDER_TOKEN = "[ArgPath]";
    }
}
