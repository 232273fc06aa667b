using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TalreZa.Models;

namespace TalreZa.Contracts
{
    public interface IRole
    {
    }

    public interface IAuthActions
    {
    }

    /// <summary>
    /// A value of an auth record's list.
    /// </summary>
    public class MBValue<T>
    {
        public T value { get; set; }
    }

    /// <summary>
    /// An auth record as the backend stores it; every member is sent.
    /// </summary>
    [JsonObject(MemberSerialization.OptOut)]
    public class MBAuth : IAuth
    {
        public string id { get; set; }
        public string accountId { get; set; }
        public string email { get; set; }
        public string password { get; set; }
        public string token { get; set; }
        /// <summary>
        /// Roles and actions are wrapped in MBValue, so each list entry serializes as an object
        /// with a value field.
        /// </summary>
        public List<MBValue<IRole>> role { get; set; }
        public long tokenValidUntil { get; set; }
        public long lockedUntil { get; set; }
        public string lockedMessage { get; set; }
        public bool deactivated { get; set; }
        public List<MBValue<IAuthActions>> actions { get; set; }
        /// <summary>
        /// OptOut serializes every public member, including originalJson, password and token.
        /// </summary>
        public JToken originalJson { get; set; }
    }
}
