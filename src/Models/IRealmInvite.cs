/*
 * One invitation of an account to a realm; acceptance is a flag plus a string time, and creation
 * is both a string and an epoch number.
 */
using Newtonsoft.Json;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface IRealmInvite : IResultDatum
    {
        [JsonProperty]
        string realmId { get; set; }
        [JsonProperty]
        string accountId { get; set; }
        [JsonProperty]
        bool accepted { get; set; }
        [JsonProperty]
        string acceptedAt { get; set; }
        [JsonProperty]
        string createdAt { get; set; }
        [JsonProperty]
        double createdAtEpoch { get; set; }
    }
}
