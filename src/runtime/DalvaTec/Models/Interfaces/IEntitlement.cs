using Newtonsoft.Json;

namespace TalreZa.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public interface IEntitlement<TInfo> : IResultDatum
    {
        [JsonProperty]
        string accountId { get; set; }
        [JsonProperty]
        string createdAt { get; set; }
        [JsonProperty]
        double createdAtEpoch { get; set; }
        [JsonProperty]
        double updatedAtEpoch { get; set; }
        [JsonProperty]
        string platformId { get; set; }
        [JsonProperty]
        string type { get; set; }
    }
}
