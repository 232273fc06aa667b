/*
 * Result datum carrying a serialised sequence of LogEvent entries, plus a method that returns
 * LogEvent values.
 */
using Newtonsoft.Json;

namespace TalreZa.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public interface IGameplayLog : IResultDatum
    {
        [JsonProperty]
        System.Collections.Generic.IEnumerable<LogEvent> events { get; set; }

        System.Collections.Generic.IEnumerable<LogEvent> ToLogEvents();
    }
}
