/*
 * Reply to deleting a realm invite code, reporting only a success flag.
 */
using Newtonsoft.Json;
namespace TalreZa.Models
{
    public interface IRealmInviteCodeDelete:IResultDatum
    {
        [JsonProperty]
        bool success { get; set; }
    }
}
