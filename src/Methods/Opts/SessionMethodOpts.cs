namespace TalreZa.Methods.Opts
{
    public class SessionMethodOpts
    {
        public class SessionExpiresInOpts : QueryParameters
        {
            public SessionExpiresInOpts() : base() { }

            public int? expiresIn { get; set; }
        }

        /// <summary>
        /// GetSessions fills a null GameId with the game's id. It drops sessions of that realm
        /// itself unless IncludeAppRealmSessions is set.
        /// </summary>
        public class SessionListOpts : QueryParameters
        {
            public SessionListOpts() : base() { }

            public string appId { get; set; }

            public string domain { get; set; }

            public bool? includeBinaryInfo { get; set; }

            public bool? includeExpired { get; set; }

            public bool? selectAll { get; set; }

            /// <summary>The realm whose sessions are listed; defaults to the game's realm.</summary>
            public string GameId { get; set; }

            /// <summary>Whether sessions of the game's own (app) realm are listed too.</summary>
            public bool IncludeAppRealmSessions { get; set; }
        }

        /// <summary>
        /// GetSession compares RawSession and ApplyChildPlugins with true, so null acts like false.
        /// ServerId is used only when IncludeAllServers is false and RealmId is null.
        /// </summary>
        public class SessionOpts : QueryParameters
        {
            public SessionOpts() : base() { }

            public bool? includeBinaryInfo { get; set; }

            /// <summary>Whether the session of any server is returned.</summary>
            public bool IncludeAllServers { get; set; }

            /// <summary>The server of the session; worked out from the realm when not given.</summary>
            public string ServerId { get; set; }

            /// <summary>A specific realm is requested: the server is not worked out.</summary>
            public string RealmId { get; set; }

            /// <summary>Whether the session is returned as stored, without the session plugins.</summary>
            public bool? RawSession { get; set; }

            /// <summary>Whether the session plugins also apply to sessions of other realms.</summary>
            public bool? ApplyChildPlugins { get; set; }
        }
    }
}
