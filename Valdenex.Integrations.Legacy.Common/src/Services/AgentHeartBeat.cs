/*
 * Reads an agent's heart.beat JSON file from a given directory and returns null when the file is
 * absent. Reads that hit an IOException are retried after short pauses, so a file that is briefly
 * unreadable can still be loaded.
 */
using System.IO;
using System.Threading.Tasks;
using Valdenex.Integrations.Legacy.Common.Entities.Agent;
using Newtonsoft.Json;

namespace Valdenex.Integrations.Legacy.Common.Services
{
    public class AgentHeartBeat
    {
        public Entities.Agent.HeartBeat GetBeat(string directory)
        {
            var beatFile = Path.Combine(directory, "heart.beat");

            if (!File.Exists(beatFile))
            {
                return null;
            }

            // FileNotFoundException derives from IOException, so if the file disappears after the
            // existence check, the read is retried and then rethrown.
            return JsonConvert.DeserializeObject<Entities.Agent.HeartBeat>(RetryableReadAllText(beatFile, 10));
        }

        public bool HeartBeatExists(string directory)
        {
            return File.Exists(Path.Combine(directory, "heart.beat"));
        }

        /// <summary>
        /// Retries by recursion. With retries = 10 the read is attempted 11 times (10, 9, … 0) with
        /// ten 10 ms pauses, about 100 ms in all, before the last IOException propagates.
        /// </summary>
        private static string RetryableReadAllText(string path, int retries = 10)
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

                // Blocks the calling thread, and no cancellation is possible during the pause.
                Task.Delay(10).Wait();

                return RetryableReadAllText(path, --retries);
            }
        }
    }
}
