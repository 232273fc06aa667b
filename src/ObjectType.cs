/*
 * Lists four object kinds: account, character, realm and realm backup.
 */
namespace TalreZa
{
    public enum ObjectType
    {
        Account,
        Character,
        Realm,
        RealmBackup
    }
}
