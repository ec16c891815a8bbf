/*
 * Agent status record read from a heart.beat JSON file. TimeStamp starts as the local construction
 * time unless the JSON supplies a value.
 */
using System;

namespace Valdenex.Integrations.Legacy.Common.Entities.Agent
{
    public class HeartBeat
    {
        public DateTime TimeStamp { get; set; } = DateTime.Now;

        public string AgentName { get; set; }

        public string AgentVersion { get; set; }

        public string AgentUser { get; set; }
    }
}
