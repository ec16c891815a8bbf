/*
 * Names a default integration data directory as a relative path with no drive letter.
 */
namespace Valdenex.Integrations.Legacy.Common.Constants
{
    public class IntegrationDirectories
    {
        public const string DEFAULT_INTEGRATIONDATA_DIRECTORY = @"Programdata\Valdenex AS\IntegrationData";
    }
}
