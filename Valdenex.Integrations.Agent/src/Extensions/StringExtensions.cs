using System.IO;
using System.Threading.Tasks;

namespace Valdenex.Integrations.Agent.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// The client may still hold the file open while writing it, so an IOException is retried
        /// after 10 ms until the retries are used up, then the last exception is rethrown.
        /// </summary>
        public static string RetryableReadAllText(this string path, int retries)
        {
            try
            {
                return File.ReadAllText(path);
            }
            catch (IOException)
            {
                if (retries <= 0)
                {
                    throw;
                }

                Task.Delay(10).Wait();

                return RetryableReadAllText(path, --retries);
            }
        }
    }
}
