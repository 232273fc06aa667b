/*
 * Realm record, plus a factory that builds a realm from a backup.
 */
namespace TalreZa.Models
{
    public class Realm<TInfo> : ModelBase<TInfo>, IRealm<TInfo>
    {
        public string id { get; set; }
        public string accountId { get; set; }
        public string name { get; set; }
        public string instanceOfId { get; set; }
        public string status { get; set; }
        public object lockouts { get; set; }
        public object locations { get; set; }
        public string appId { get; set; }
        public RealmSettings settings { get; set; }

        /// <summary>
        /// Copies only id, accountId, name, info and originalJson; status, lockouts, locations,
        /// appId and settings stay null on the new realm.
        /// </summary>
        public static Realm<TInfo> FromRealmBackup(IRealmBackup<TInfo> realmBackup)
        {
            return new Realm<TInfo>
            {
                id = realmBackup.id,
                accountId = realmBackup.accountId,
                name = realmBackup.name,
                info = realmBackup.info,
                originalJson = realmBackup.originalJson
            };
        }
    }

    public class RealmSettings
    {
        /// <summary>
        /// The nullable type keeps an absent setting (null) apart from an explicit false.
        /// </summary>
        public bool? isServer { get; set; }
    }
}
