/*
 * Id-and-name pair whose JsonProperty attributes mark both properties for Newtonsoft.Json
 * serialization.
 */
using Newtonsoft.Json;

namespace TalreZa.Models
{
    public class QueryItem<TInfo> : ModelBase<TInfo>
    {
        [JsonProperty]
        public string id { get; set; }
        
        [JsonProperty]
        public string name { get; set; }
    }
}
