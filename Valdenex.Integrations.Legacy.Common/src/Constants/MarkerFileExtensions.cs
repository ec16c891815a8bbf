/*
 * Wildcard patterns for agent request files, one per operation. The services strip the leading
 * asterisk and append the rest to a request id to name each file.
 */
namespace Valdenex.Integrations.Legacy.Common.Constants
{
    public class MarkerFileExtensions
    {
        public const string WRITE_OPERATION = "*.fwr.json";
        public const string READ_OPERATION = "*.frd.json";
        public const string EXISTS_OPERATION = "*.fex.json";
        public const string DIRECTORY_EXISTS_OPERATION = "*.dex.json";
        public const string DELETE_OPERATION = "*.frm.json";
        public const string EXECUTE_OPERATION = "*.exe.json";
        public const string PROCESS_RUNNING_OPERATION = "*.pir.json";
    }
}
