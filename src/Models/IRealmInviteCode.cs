/*
 * Links a realm to a shareable invite code string, with its creation time as an epoch number.
 */
using Newtonsoft.Json;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface IRealmInviteCode : IResultDatum
    {
        [JsonProperty]
        string realmId { get; set; }
        [JsonProperty]
        string inviteCode { get; set; }
        [JsonProperty]
        double createdAtEpoch { get; set; }
    }
}
