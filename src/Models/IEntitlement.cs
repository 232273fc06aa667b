/*
 * Defines an entitlement record with a generic info payload, plus an untyped variant whose info is
 * object. The static Create factory on the untyped interface fills an instance of a private nested
 * class. That class derives from Entitlement<object> and implements IEntitlement, so callers get
 * the interface without naming a concrete type.
 */
using Newtonsoft.Json;

namespace TalreZa.Models
{
    [JsonObject(MemberSerialization.OptIn)]
    public interface IEntitlement<TInfo> : IResultDatum
    {
        [JsonProperty]
        string id { get; set; }
        [JsonProperty]
        string accountId { get; set; }
        [JsonProperty]
        string createdAt { get; set; }
        [JsonProperty]
        double createdAtEpoch { get; set; }
        [JsonProperty]
        double updatedAtEpoch { get; set; }
        [JsonProperty]
        string platformId { get; set; }
        [JsonProperty]
        string type { get; set; }
        [JsonProperty]
        bool activated { get; set; }
        [JsonProperty]
        string updatedAt { get; set; }
        [JsonProperty]
        TInfo info { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public interface IEntitlement : IEntitlement<object>
    {
        /// <summary>
        /// Only the listed fields are set here; createdAtEpoch and updatedAtEpoch are not assigned
        /// by this factory.
        /// </summary>
        public static IEntitlement Create(string id, string accountId, string type, bool activated, string platformId, object info, string createdAt, string updatedAt)
        {
            return new Untyped
            {
                id = id,
                accountId = accountId,
                type = type,
                activated = activated,
                platformId = platformId,
                info = info,
                createdAt = createdAt,
                updatedAt = updatedAt
            };
        }

        /// <summary>
        /// Declares no members of its own and only joins the Entitlement&lt;object&gt; base with
        /// the IEntitlement interface.
        /// </summary>
        private class Untyped : Entitlement<object>, IEntitlement
        {
        }
    }
}
