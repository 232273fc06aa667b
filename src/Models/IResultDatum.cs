/*
 * Base of every result model; holds a JToken alongside the typed fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface IResultDatum
    {
	JToken originalJson {get; set;}
    }
}
