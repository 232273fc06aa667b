/*
 * Result datum carrying only a status string, serialised opt-in.
 */
using Newtonsoft.Json;

namespace TalreZa.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public interface IAuthRecover : IResultDatum
    {
        [JsonProperty]
        string status { get; set; }
    }
}
