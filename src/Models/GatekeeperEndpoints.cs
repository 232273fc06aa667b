/*
 * Holds the queue, queueCdn, rest and wss endpoint strings, each marked for JSON serialisation.
 */
using Newtonsoft.Json;

namespace TalreZa.Models
{
    public class GatekeeperEndpoints
    {
        [JsonProperty]
        public string queue;
        [JsonProperty]
        public string queueCdn;
        [JsonProperty]
        public string rest;
        [JsonProperty]
        public string wss;
    }
}
