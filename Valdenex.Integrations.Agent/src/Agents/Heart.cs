using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Valdenex.Integrations.Legacy.Common.Entities.Agent;
using log4net;
using Newtonsoft.Json;

namespace Valdenex.Integrations.Agent.Agents
{
    /// <summary>
    /// Writes "heart.beat" (a HeartBeat as JSON) into the data folder on an interval, so clients
    /// can see that the agent is alive. Disposing stops the beat.
    /// </summary>
    public class Heart : IHeart
    {
        private static readonly ILog Logger = LogManager.GetLogger("Valdenex.IntegrationsAgent.Logger");
        private static readonly TimeSpan BeatInterval = new TimeSpan(0, 0, 30);
        private const int BeatRetries = 10;

        private readonly IConfiguration m_Configuration;
        private TimedIntervalActionWithReEntrantLock m_TimedIntervalAction;

        public Heart(IConfiguration configuration)
        {
            m_Configuration = configuration;
        }

        public void Start(CancellationToken token, Action onHeartFailure)
        {
            Beat(token, onHeartFailure);
            m_TimedIntervalAction = new TimedIntervalActionWithReEntrantLock(
                delayedStart: BeatInterval,
                interval: BeatInterval,
                reentrantTimeout: new TimeSpan(0, 0, 1),
                onTimerElapsedAction: () => Beat(token, onHeartFailure));
            m_TimedIntervalAction.Start();
        }

        private void Beat(CancellationToken token, Action onHeartFailure)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            var heartBeat = new HeartBeat
            {
                AgentName = Environment.MachineName,
                AgentVersion = typeof(Heart).Assembly.GetName().Version.ToString(),
                AgentUser = Environment.UserName
            };
            var beatFile = Path.Combine(m_Configuration.GetDataFolder(), "heart.beat");

            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    File.WriteAllText(beatFile, JsonConvert.SerializeObject(heartBeat));
                    return;
                }
                catch (Exception exception) when (attempt < BeatRetries)
                {
                    Logger.Warn($"Heart beat failed, retrying. Details: {exception.Message}");
                    Task.Delay(100).Wait();
                }
                catch (Exception exception)
                {
                    Logger.Error($"FATAL: The heart can no longer beat. Details: {exception}");
                    onHeartFailure();
                    return;
                }
            }
        }

        public void Dispose()
        {
            m_TimedIntervalAction?.Dispose();
            m_TimedIntervalAction = null;
        }
    }
}
