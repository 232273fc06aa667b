/*
 * Generic envelope for a stored model with a TInfo payload, creation and update times as both
 * strings and epoch numbers, a revision count and an optional binary form with its hash.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using TalreZa.Methods;
namespace TalreZa.Models
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public interface IModelBase<TInfo> : IResultDatum
    {
        [JsonProperty]
        string createdAt { get; set; }
        [JsonProperty]
        string updatedAt { get; set; }
        [JsonProperty]
        double createdAtEpoch { get; set; }
        [JsonProperty]
        double updatedAtEpoch { get; set; }
        [JsonProperty]
        int revision { get; set; }
        [JsonProperty]
        bool enabled { get; set; }
        [JsonProperty]
        string infoVersion { get; set; }
        [JsonProperty]
        TInfo info { get; set; }
        [JsonProperty]
        byte[] binaryInfo { get; set; }
        [JsonProperty]
        string binaryInfoHash { get; set; }
        /// <summary>
        /// Takes the SDK, a version number, a migration list and a chain link, and returns a model
        /// of the same interface type.
        /// </summary>
        IModelBase<TInfo> UpgradeModel(DalvaTecBase sdk, int inVersion, List<MigrationBase> migrations, MigrationChainLink link);
    }
}
