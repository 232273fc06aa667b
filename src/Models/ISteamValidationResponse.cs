/*
 * Outcome of a Steam ownership check: a result string, the player and owner Steam ids, and VAC and
 * publisher ban flags.
 */
using Newtonsoft.Json;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface ISteamValidationResponse<TInfo> : IResultDatum
    {
        [JsonProperty]
        string result { get; set; }
        [JsonProperty]
        string steamId { get; set; }
        [JsonProperty]
        string ownerSteamId { get; set; }
        [JsonProperty]
        bool vacBanned { get; set; }
        [JsonProperty]
        bool publishedBanned { get; set; }
    }
    
}
