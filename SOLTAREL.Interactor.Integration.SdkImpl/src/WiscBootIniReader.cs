/*
 * Reads key-value pairs from a boot ini file or string and keeps only whitelisted keys. ReadFile
 * loads the file and passes its text to ReadString. ReadString splits the text into lines and each
 * line at "=", rejoining any later parts of the value. The public StreamToString helper reads a
 * stream from its start and leaves its position back at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SOLTAREL.Interactor.Integration.SdkImpl
{
    internal class WiscBootIniReader
    {
        public const string CurrentWiscInstance = "CurrentWISCLoader";
        public const string WiscBootIniFileName = "WISCBoot.ini";

        /// <summary>
        /// The keys of this table are the only keys ReadString keeps. The null values are never
        /// read.
        /// </summary>
        private static Hashtable FillTableWithKnownValues()
        {
            return new Hashtable
                       {
                           {CurrentWiscInstance, null},
                       };
        }
        /// <summary>
        /// Throws FileNotFoundException before opening a missing file. Existing files are decoded
        /// with Encoding.Default.
        /// </summary>
        public static Dictionary<string, string> ReadFile(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("Unable to find file", path);
            }

            string iniContent = ReadFileContentIntoString(path);

            return ReadString(iniContent);
        }
        public static Dictionary<string, string> ReadString(string iniContent)
        {
            var dict = new Dictionary<string, string>();

            Hashtable table = FillTableWithKnownValues();

            // Both separators are tried at each position, so LF and CRLF line endings both work.
            // Blank lines are removed.
            string[] lines = SplitStringOnNewline(iniContent);
            foreach (string line in lines)
            {
                string[] splittedArg = SplitStringOnEqualsSign(line);
                // Only lines with a key and a non-empty value pass. "key=" splits into one part and
                // is skipped. "key=a=b" splits into three parts and keeps the value "a=b".
                if (splittedArg.Length >= 2)
                {
                    // Keys are matched exactly and case-sensitively, without trimming, so "
                    // CurrentWISCLoader=x" is ignored. A second matching line makes dict.Add throw
                    // ArgumentException.
                    if (table.ContainsKey(splittedArg[0]))
                    {
                        dict.Add(splittedArg[0], CombineAndAddEqualsSignForAllButTheFirstStringInArray(splittedArg));
                    }
                }
            }

            return dict;
        }
        private static string[] SplitStringOnEqualsSign(string line)
        {
            // Empty pieces are dropped, so "k==v" becomes ["k","v"] and its value is "v". A line
            // such as "=v" yields only one part.
            return line.Split(new[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
        }
        private static string[] SplitStringOnNewline(string iniContent)
        {
            return iniContent.Split(new[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }
        private static string ReadFileContentIntoString(string path)
        {
            using (Stream fs = File.OpenRead(path))
            {
                return StreamToString(fs, Encoding.Default);
            }
        }
        /// <summary>
        /// Rebuilds the value from every part after the key. For ["k","a","b"], i=1 appends "a="
        /// and i=2, the last index, appends "b", giving "a=b".
        /// </summary>
        private static string CombineAndAddEqualsSignForAllButTheFirstStringInArray(string[] splittedArg)
        {
            string container = string.Empty;
            for (int i = 1; i < splittedArg.Length; i++)
            {
                if (i == (splittedArg.Length - 1))
                {
                    container += splittedArg[i];
                }
                else
                {
                    container += splittedArg[i] + "=";
                }
            }
            return container;
        }
        /// <summary>
        /// The stream must be seekable because its position is set twice. It is rewound before
        /// reading so earlier reads don't cut off content. It is rewound afterwards so the caller
        /// can read it again. The reader is not disposed, so the stream stays open.
        /// </summary>
        public static string StreamToString(Stream stream, Encoding encoding = null)
        {
            StreamReader sr;

            if (encoding == null)
                sr = new StreamReader(stream);
            else
                sr = new StreamReader(stream, encoding);

            stream.Position = 0;
            string content = sr.ReadToEnd();
            stream.Position = 0;
            return content;
        }

    }
}
