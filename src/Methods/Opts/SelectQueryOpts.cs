/*
 * Options for a select query: table, where filter, paging through limit and offset, ordering, and
 * a key. Every member has NullValueHandling.Ignore, so an option left null is omitted from the
 * JSON rather than sent as null. limit and offset are nullable ints so they can be left unset in
 * the same way.
 */
using Newtonsoft.Json;

namespace TalreZa.Methods.Opts
{
    public class SelectQueryOpts
    {

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string table;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string where;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? limit;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int? offset;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string orderBy;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string orderType;
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Key { get; set; }
    }
}
