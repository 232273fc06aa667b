/*
 * Request body for refreshing PvP sessions by session id from one server, with an integer expiry
 * span.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface IPingPvpSessionsInput : IResultDatum
    {
        [JsonProperty]
        IEnumerable<string> ids { get; set; }
        [JsonProperty]
        string serverId { get; set; }
        [JsonProperty]
        int expiresIn { get; set; }
    }
}
