/*
 * Reply to a session ping, giving the new expiry as a string.
 */
using Newtonsoft.Json;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface IPingSessionsResult : IResultDatum
    {
        [JsonProperty]
        string expiresAt { get; set; }
    }
}
