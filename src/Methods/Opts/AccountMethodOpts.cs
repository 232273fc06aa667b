/*
 * Holds query option classes for account calls, nested under AccountMethodOpts and each derived
 * from QueryParameters. Nullable properties leave a value unset as null.
 */
namespace TalreZa.Methods.Opts
{
    public class AccountMethodOpts
    {
        public class AccountAdminOnlyOpts : QueryParameters
        {
            public string domain { get; set; }
            /// <summary>
            /// Because this is a nullable bool, unset stays null and is kept apart from an explicit
            /// false.
            /// </summary>
            public bool? includeBinaryInfo { get; set; }
            public string name { get; set; }
            public bool? selectAll { get; set; }
            public int? Take { get; set; }
            public string NameOrEmail { get; set; }
            public string Ids { get; set; }
            public string AccountIds { get; set; }
            public string Sort { get; set; }
            public string Direction { get; set; }
            public string PcTypes { get; set; }
            public string ProviderTypes { get; set; }
        }

        /// <summary>
        /// Adds no members of its own and only inherits what QueryParameters provides.
        /// </summary>
        public class AccountOpts : QueryParameters
        {
        }

        public class AccountCharacterRealmOpts : QueryParameters
        {
            public string Realm { get; set; }
            public string Like { get; set; }
            public string Scope { get; set; }
        }

        public class DeleteAccountOpts : QueryParameters
        {
            /// <summary>
            /// Null leaves the flag unset, while false is an explicit value.
            /// </summary>
            public bool? Delete { get; set; }
        }
    }
}
