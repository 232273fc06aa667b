/*
 * Read-only view of one Twitch entitlement record with its ids, its fulfillment status and two
 * DateTime times; every property is get-only.
 */
using Newtonsoft.Json;
using System;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface ITwitchEntitlement : IResultDatum
    {
        [JsonProperty]
        string id { get; }
        [JsonProperty]
        string benefit_id { get; }
        [JsonProperty]
        DateTime timestamp { get; }
        [JsonProperty]
        string user_id { get; }
        [JsonProperty]
        string game_id { get; }
        [JsonProperty]
        string fulfillment_status { get; }
        [JsonProperty]
        DateTime last_updated { get; }
    }
}
