/*
 * Carries an input file, as raw bytes plus a code page number, inside an execution request;
 * RemoteExecutionService sets CleanupInputFile to true whenever it builds one.
 */
namespace Valdenex.Integrations.Legacy.Common.Entities
{
    public class ExecutionInputParameterFile
    {
        public bool CleanupInputFile { get; set; }

        public string InputFileName { get; set; }

        public int InputFileEncoding { get; set; }

        public byte[] InputFileBytes { get; set; }
    }
}
