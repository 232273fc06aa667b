using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalreZa.Models;

namespace TalreZa.Methods
{
    public class RealmsMethods : MethodsBase
    {
        public RealmsMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// Retrieves a realm by ID.
        /// </summary>
        /// <returns>the realm, or null if no realm has this ID.</returns>
        public async Task<IRealm<object>> GetRealm(string id) => await Get<Realm<object>>($"realms/{id}");

        /// <summary>
        /// Lists the backups of a realm: those of every slot, or of the given slot only.
        /// </summary>
        public async Task<IList<IRealmBackup<object>>> ListRealmBackups(string realmId, int? slotNumber = null)
            => await Get<RealmBackup<object>[]>($"realms/{realmId}/backups" + (slotNumber == null ? "" : $"?slot={slotNumber}"));
    }
}
