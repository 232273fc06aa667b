/*
 * One item exchanged during sync, carrying its TInfo payload, binary hash, revision, type, name,
 * and enabled and match flags.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface ISyncItem<TInfo> : IResultDatum
    {
        [JsonProperty]
        string binaryHash { get; set; }
        [JsonProperty]
        string id { get; set; }
        [JsonProperty]
        TInfo info { get; set; }
        [JsonProperty]
        bool isMatch { get; set; }
        [JsonProperty]
        string name { get; set; }
        [JsonProperty]
        int revision { get; set; }
        [JsonProperty]
        string type { get; set; }
        [JsonProperty]
        bool enabled { get; set; }
        /// <summary>
        /// Left out of the written JSON when null, so an item without a slot sends no slot key at
        /// all.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        int? slot { get; set; }
    }
}
