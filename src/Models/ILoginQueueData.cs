/*
 * Login queue settings read from JSON; with opt-in serialization only members marked JsonProperty
 * are mapped, and all nine here are.
 */
using Newtonsoft.Json;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface ILoginQueueData : IResultDatum
    {
        [JsonProperty]
        bool isActive { get; set; }
        [JsonProperty]
        int minimumWindowSize { get; set; }
        [JsonProperty]
        long startTime { get; set; }
        [JsonProperty]
        string queueMessage { get; set; }
        /// <summary>
        /// Window bounds arrive as separate min and max integers; nothing here enforces that the
        /// min stays at or below the max.
        /// </summary>
        [JsonProperty]
        int startWindowMax { get; set; }
        [JsonProperty]
        int startWindowMin { get; set; }
        [JsonProperty]
        int windowMaxAdvance { get; set; }
        [JsonProperty]
        int windowMinAdvance { get; set; }
        [JsonProperty]
        int minMinutes { get; set; }
    }
}
