using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Valdenex.Integrations.Agent.Extensions
{
    public static class FileHelpers
    {
        public static string ExpandEnvironmentVariables(string path)
        {
            return string.IsNullOrEmpty(path) ? path : Environment.ExpandEnvironmentVariables(path);
        }

        /// <summary>
        /// A relative path is taken as relative to the given root (the agent's data folder).
        /// </summary>
        public static string RootUnRootedPath(string path, string root)
        {
            if (string.IsNullOrEmpty(path) || Path.IsPathRooted(path))
            {
                return path;
            }

            return Path.Combine(root, path);
        }

        /// <summary>
        /// Deletes the file, retrying for about a second while it is in use; true when the file is
        /// gone.
        /// </summary>
        public static bool SafeDelete(string path, CancellationToken token, int retries = 50)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }

                    return true;
                }
                catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
                {
                    if (attempt >= retries || token.IsCancellationRequested)
                    {
                        return false;
                    }

                    Task.Delay(20).Wait();
                }
            }
        }

        /// <summary>
        /// Writes a result under a temporary name and then renames it, so a client that sees the
        /// result file never reads it half written.
        /// </summary>
        public static void PublishResult(string resultFileName, string content)
        {
            var temporaryFileName = resultFileName + ".tmp";
            File.WriteAllText(temporaryFileName, content);
            File.Move(temporaryFileName, resultFileName);
        }
    }
}
