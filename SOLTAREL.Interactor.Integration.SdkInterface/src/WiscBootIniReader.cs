using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Text;

namespace SOLTAREL.Interactor.Integration.SdkInterface
{
    /// <summary>
    /// Only keys listed in FillTableWithKnownValues are read; lines with any other key are dropped.
    /// </summary>
    internal class WiscBootIniReader
    {
        public const string WiscBootIniFileName = "WISCBoot.ini";
        public const string CurrentWiscInstance = "CurrentWISCLoader";
                             

        static Hashtable FillTableWithKnownValues()
        {
            return new Hashtable { { CurrentWiscInstance, null } };
        }


        public static Dictionary<string, string> ReadFile(string path)
        {
            if(!File.Exists(path))
            {
                throw new FileNotFoundException("Unable to find file", path);
            }

            string content = ReadFileContentIntoString(path);

            return ReadString(content);
        }


        public static Dictionary<string, string> ReadString(string iniContent)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            Hashtable knownValues = FillTableWithKnownValues();

            string[] rows = SplitStringOnNewline(iniContent);
            foreach(string rowArg in rows)
            {
                string[] splittedArg = SplitStringOnEqualsSign(rowArg);

                // A line is only kept when splitting on "=" gives a key and a non-empty value. For
                // example, "CurrentWISCLoader=C:\x" is kept and "CurrentWISCLoader=a=b" keeps "a=b",
                // but "CurrentWISCLoader=" is dropped. Keys are not trimmed, and if a known key
                // appears twice, Add throws.
                if(splittedArg.Length >= 2 && knownValues.ContainsKey(splittedArg[0]))
                {
                    dictionary.Add(splittedArg[0], CombineAndAddEqualsSignForAllButTheFirstStringInArray(splittedArg));
                }
            }

            return dictionary;
        }

        static string[] SplitStringOnEqualsSign(string line)
        {
            return line.Split(new string[] { "=" }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        static string[] SplitStringOnNewline(string iniContent)
        {
            // Because empty entries are removed, blank lines disappear. A "\r\n" pair is matched as
            // one separator, so values carry no trailing "\r".
            return iniContent.Split(new string[] { "\n", "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
        }

        static string ReadFileContentIntoString(string path)
        {
            using(Stream s = File.OpenRead(path))
            {
                // The file is decoded using the system's default ANSI code page.
                return StreamToString(s, Encoding.Default);
            }
        }

        /// <summary>
        /// Joins every part after the first back together with "=" between them, so {"k","a","b"}
        /// becomes "a=b".
        /// </summary>
        static string CombineAndAddEqualsSignForAllButTheFirstStringInArray(string[] splittedArg)
        {
            string value = string.Empty;
            for(int i = 1; i < splittedArg.Length; i++)
            {
                if(i == splittedArg.Length - 1)
                {
                    value += splittedArg[i];
                }
                else
                {
                    value += splittedArg[i] + "=";
                }
            }

            return value;
        }


        /// <summary>
        /// The stream must be seekable. Its position is set to zero before reading and set back to
        /// zero after, so whoever called it can read it again.
        /// </summary>
        public static string StreamToString(Stream stream, Encoding encoding = null)
        {
            StreamReader streamReader = encoding == null ? new StreamReader(stream) : new StreamReader(stream, encoding);

            stream.Position = 0;

            string content = streamReader.ReadToEnd();
            
            stream.Position = 0;

            return content;
        }
    }
}
