/*
 * Status result datum with API version, commit, package version, stack name and integer statuses
 * for the main and private databases. Every one of these is marked for opt-in JSON serialisation.
 */
using Newtonsoft.Json;

namespace TalreZa.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public interface IAuthStatus : IResultDatum
    {
        [JsonProperty]
        string apiVersion { get; set; }
        [JsonProperty]
        string gitCommit { get; set; }
        [JsonProperty]
        int mainDatabaseStatus { get; set; }
        [JsonProperty]
        string packageVersion { get; set; }
        [JsonProperty]
        int privateDatabaseStatus { get; set; }
        [JsonProperty]
        string stackName { get; set; }
    }
}
