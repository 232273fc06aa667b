/*
 * Same shape as the PvP ping input, but sessions are chosen by realm id instead of session id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface IPingSessionsInput : IResultDatum
    {
        [JsonProperty]
        IEnumerable<string> realmIds { get; set; }
        [JsonProperty]
        string serverId { get; set; }
        [JsonProperty]
        int expiresIn { get; set; }
    }
}
