/*
 * Service status reply: version strings, a commit id, and integer status codes for the database
 * and the snapshot storage.
 */
using Newtonsoft.Json;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface IStatus : IResultDatum
    {
        [JsonProperty]
        string apiVersion { get; set; }
        [JsonProperty]
        string packageVersion { get; set; }
        [JsonProperty]
        string gitCommit { get; set; }
        [JsonProperty]
        int databaseStatus { get; set; }
        [JsonProperty]
        int snapshotS3Status { get; set; }
    }
}
