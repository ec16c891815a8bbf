/*
 * Writes the text to the named file, replacing any existing content.
 */
using System.IO;

namespace Valdenex.Interactor.Proxy.Referral
{
    public class FileWriter
    {
        public virtual void WriteFile(string content, string fileName)
        {
            File.WriteAllText(fileName, content);
        }
    }
}
