using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Valdenex.Integrations.Agent.Operations;
using log4net;

namespace Valdenex.Integrations.Agent.Agents
{
    /// <summary>
    /// Watches the data folder for request files and hands each one to the executor whose marker
    /// extension it has. Every request runs on its own task, so a program that is waited for does
    /// not hold up the others; the executor answers with "&lt;request&gt;res" and removes the request.
    /// </summary>
    public abstract class OperationAgentBase
    {
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");
        private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(50);
        private const int MaxAttempts = 5;

        private readonly IConfiguration m_Configuration;
        private readonly ICommandExecutor[] m_Executors;
        private readonly ConcurrentDictionary<string, bool> m_Running = new ConcurrentDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
        private readonly ConcurrentDictionary<string, int> m_FailedAttempts = new ConcurrentDictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        protected OperationAgentBase(IConfiguration configuration, params ICommandExecutor[] executors)
        {
            m_Configuration = configuration;
            m_Executors = executors;
        }

        public void Start(CancellationToken token)
        {
            Logger.Info($"{GetType().Name} => watching {m_Configuration.GetDataFolder()}.");
            Task.Factory.StartNew(() => Watch(token), token, TaskCreationOptions.LongRunning, TaskScheduler.Default);
        }

        private void Watch(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    foreach (var requestFile in Directory.GetFiles(m_Configuration.GetDataFolder(), "*.json"))
                    {
                        Dispatch(requestFile, token);
                    }
                }
                catch (Exception exception)
                {
                    Logger.Error($"{GetType().Name} => failed to look for requests. Details: {exception}");
                }

                token.WaitHandle.WaitOne(PollInterval);
            }

            Logger.Info($"{GetType().Name} => stopped.");
        }

        private void Dispatch(string requestFile, CancellationToken token)
        {
            var executor = m_Executors.FirstOrDefault(e => e.CanExecute(requestFile));
            // An empty file is still being written by the client; it is taken on a later round.
            if (executor == null || new FileInfo(requestFile).Length == 0
                || m_FailedAttempts.TryGetValue(requestFile, out var attempts) && attempts >= MaxAttempts
                || !m_Running.TryAdd(requestFile, true))
            {
                return;
            }

            Task.Run(() =>
            {
                try
                {
                    executor.Execute(requestFile, token);
                }
                catch (Exception exception)
                {
                    Logger.Error($"{GetType().Name} => {requestFile} failed. Details: {exception}");
                    if (File.Exists(requestFile))
                    {
                        m_FailedAttempts.AddOrUpdate(requestFile, 1, (key, count) => count + 1);
                    }
                }
                finally
                {
                    m_Running.TryRemove(requestFile, out _);
                }
            });
        }
    }
}
