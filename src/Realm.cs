namespace TalreZa.Models
{
    public class Realm<TInfo> : ModelBase<TInfo>, IRealm<TInfo>
    {
        public string id { get; set; }
        public string accountId { get; set; }
        public string name { get; set; }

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
}
