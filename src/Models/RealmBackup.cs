/*
 * Realm subtype that adds a slot number, with a factory that places a copy of a realm into a given
 * slot.
 */
namespace TalreZa.Models
{
    public class RealmBackup<TInfo> : Realm<TInfo>, IRealmBackup<TInfo>
    {
        public int slot { get; set; }
        /// <summary>
        /// Copies the same five fields as FromRealmBackup, plus the slot; the other Realm
        /// properties are left null.
        /// </summary>
        public static RealmBackup<TInfo> FromRealm(IRealm<TInfo> realm, int slotNumber)
        {
            return new RealmBackup<TInfo>
            {
                id = realm.id,
                accountId = realm.accountId,
                name = realm.name,
                info = realm.info,
                slot = slotNumber,
                originalJson = realm.originalJson
            };
        }
    }
}
