/*
 * Read-only Twitch reply that lists affected ids together with a status string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface ITwitchResponse:IResultDatum
    {
        [JsonProperty]
        List<string> ids { get; } 
        [JsonProperty]
        string status { get; } 
    }
}
