/*
 * Constant table-name strings. Most are their identifier in lower case, but REALM_BACKUPS holds
 * the value backups.
 */
namespace TalreZa
{
    public static class Tables
    {
        public const string APPS = "apps";
        public const string ACCOUNTS = "accounts";
        public const string CHARACTERS = "characters";
        public const string CONFIGS = "configs";
        public const string NEWS = "news";
        public const string PVP_SESSIONS = "pvp_sessions";
        public const string REALMS = "realms";
        public const string REALM_BACKUPS = "backups";
        public const string SESSIONS = "sessions";
    }
}
