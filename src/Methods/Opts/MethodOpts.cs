/*
 * Groups option classes for requests about apps, characters, config, news, PvP sessions and
 * realms; each derives from QueryParameters and adds only plain settable properties, with no logic
 * of its own. Most flags and numbers are nullable, so an unset value (null) stays distinct from an
 * explicit false or zero. The outer classes only hold the nested option types.
 */
#region JsonClasses
namespace TalreZa.Methods.Opts
{
    public class AppMethodOpts
    {
        public class AppAdminOnlyOpts : QueryParameters
        {
            public string domain { get; set; }
            /// <summary>
            /// Null leaves the flag unset; false is an explicit choice.
            /// </summary>
            public bool? includeBinaryInfo { get; set; }
            public bool? selectAll { get; set; }
        }
        public class AppOpts : QueryParameters
        {
            public bool? includeBinaryInfo { get; set; }
        }
        public class DeleteAppOpts : QueryParameters
        {
            public bool? cascade { get; set; }
        }
    }
    public class CharacterMethodOpts
    {
        public class CharacterAdminOnlyOpts : QueryParameters
        {
            public string accountId { get; set; }
            public string domain { get; set; }
            public bool? includeBinaryInfo { get; set; }
            public string name { get; set; }
            public bool? selectAll { get; set; }
            /// <summary>
            /// The expression body builds a fresh instance on every read, so a caller that changes
            /// the returned object does not affect later uses of Default.
            /// </summary>
            public static CharacterAdminOnlyOpts Default => new CharacterAdminOnlyOpts();
            /// <summary>
            /// Each instance gets its own AtTime object, so atTime is non-null unless a caller
            /// assigns null.
            /// </summary>
            public TalreZa.Access.AtTime atTime { get; set; } = new TalreZa.Access.AtTime();
            /// <summary>
            /// Unlike the bool? members, these plain bools start as false and cannot express an
            /// unset state.
            /// </summary>
            public bool detailed { get; set; }
            public bool disabled { get; set; }
            public bool exclude_disabled { get; set; }
        }
        public class CharacterOpts : QueryParameters
        {
            public bool? includeBinaryInfo { get; set; }
            /// <summary>
            /// Like CharacterAdminOnlyOpts.Default, this returns a new object on each access.
            /// </summary>
            public static CharacterOpts Default => new CharacterOpts();
            public TalreZa.Access.AtTime atTime { get; set; } = new TalreZa.Access.AtTime();
            public bool detailed { get; set; }
            /// <summary>
            /// info_all is a plain bool that defaults to false.
            /// </summary>
            public bool info_all { get; set; }
        }
    }
    public class ConfigMethodOpts
    {
        public class ConfigOpts : QueryParameters
        {
            public bool? includeBinaryInfo { get; set; }
        }
    }
    public class NewsMethodOpts
    {
        public class NewsListOpts : QueryParameters
        {
            public bool? includeBinaryInfo { get; set; }
            /// <summary>
            /// lastSeen is held as a raw string, and nothing here parses or checks it.
            /// </summary>
            public string lastSeen { get; set; }
            public int? limit { get; set; }
            public bool? selectAll { get; set; }
            public string id { get; set; }
            /// <summary>
            /// Any string is accepted here; this class does not check it against a set of allowed
            /// values.
            /// </summary>
            public string sortDirection { get; set; }
            /// <summary>
            /// skip and limit are both nullable, so either can be left out on its own.
            /// </summary>
            public int? skip { get; set; }
        }
        public class NewsOpts : QueryParameters
        {
            public bool? includeBinaryInfo { get; set; }
            public string id { get; set; }
            public string publishDate { get; set; }
            public int? popUpCount { get; set; }
            public string title { get; set; }
            public bool? isPinned { get; set; }
            /// <summary>
            /// Typed as object, so info can hold a value of any shape.
            /// </summary>
            public object info { get; set; }
            public int? priority { get; set; }
        }
    }
    public class PvpSessionMethodOpts
    {
        public class PvpSessionExpiresInOpts : QueryParameters
        {
            public int? expiresIn { get; set; }
        }
        public class PvpSessionListOpts : QueryParameters
        {
            public string appId { get; set; }
            public string domain { get; set; }
            public bool? includeBinaryInfo { get; set; }
            public bool? includeExpired { get; set; }
            public bool? selectAll { get; set; }
        }
        public class PvpSessionOpts : QueryParameters
        {
            public bool? includeBinaryInfo { get; set; }
        }
    }
    /// <summary>
    /// Adds no members, so it carries only what QueryParameters itself defines.
    /// </summary>
    public class QueryMethodOpts : QueryParameters
    {
    }
    public class RealmMethodOpts
    {
        public class RealmAdminOnlyOpts : QueryParameters
        {
            public string accountId { get; set; }
            public string domain { get; set; }
            public bool? includeBinaryInfo { get; set; }
            public string name { get; set; }
            public bool? selectAll { get; set; }
        }
        public class RealmOpts : QueryParameters
        {
            public bool? includeBinaryInfo { get; set; }
        }
        public class DeleteRealmOpts : QueryParameters
        {
            /// <summary>
            /// Null leaves cascade unset, unlike an explicit false.
            /// </summary>
            public bool? cascade { get; set; }
        }
    }
}
#endregion
