using System;
using System.Linq;

namespace Valdenex.Interactor.Proxy
{
    public class CommandLineParser
    {
        public static bool IsArgumentSet(string[] args, string argument)
        {
            // Matches anywhere inside an argument, so "Mode" is also found in "XMode=1"; the
            // second pass compares against the upper-cased argument, so an all-caps name matches
            // lower-case input.
            return args.Any(x => x.Contains(argument)) ||
                   args.Any(x => x.ToUpper().Contains(argument));
        }

        public static string GetArgumentValue(string[] args, string argument)
        {
            // Prefix match ignores case, like IsArgumentSet; if no argument starts with the name,
            // the value is empty.
            var value = args.FirstOrDefault(x => x.StartsWith(argument, StringComparison.OrdinalIgnoreCase));

            // Everything after the first '=' is returned, so "FilePath=a=b" yields "a=b".
            var res = value?.Split(new[] { '=' }, 2);
            if (res == null || res.Length < 2)
            {
                return string.Empty;
            }

            return res[1].Trim('\"');
        }

        /// <summary>
        /// Gets the session ID (SID) from a command line.
        /// </summary>
        ///
        /// <example>
        /// This sample shows how to call the <see cref="GetSessionIDFromCommandLine"/> method.
        /// <code>
        /// string SID = CommandLineParser.GetSessionIDFromCommandLine("C:\Program Files\SOLTAREL\Interactor\Interactor.exe SID=\"Connection(1)\" SVC=Valdenex.Interactor.IntegrationSdk.ServiceHost");
        /// </code>
        /// </example>
        ///
        /// <returns>SID if there was one, else empty string</returns>
        public static string GetSessionIDFromCommandLine(String commandLine)
        {
            int i = commandLine.LastIndexOf("SID=\"");
            if (i < 0)
            {
                return string.Empty;
            }

            // Skips the five characters of SID=" so i points at the first character of the value.
            i = i + 5;
            if (i > commandLine.Length)
            {
                return String.Empty;
            }

            int j = commandLine.IndexOf('\"', i);
            if (j < 0)
            {
                return String.Empty;
            }

            // Returns the text up to the next quote; "SID=\"\"" yields an empty string.
            return commandLine.Substring(i, j - i);
        }
    }
}
