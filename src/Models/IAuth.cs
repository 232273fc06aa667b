/*
 * Result datum with an account id, email and token, each marked for opt-in JSON serialisation.
 */
using System;
using Newtonsoft.Json;

namespace TalreZa.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public interface IAuth : IResultDatum
    {
        [JsonProperty]
        String accountId { get; set; }
        [JsonProperty]
        String email { get; set; }
        [JsonProperty]
        String token { get; set; }
    }
}
