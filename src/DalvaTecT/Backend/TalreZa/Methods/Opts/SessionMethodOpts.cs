namespace TalreZa.Methods.Opts
{
    public class SessionMethodOpts
    {
        public class SessionExpiresInOpts : QueryParameters
        {
            public SessionExpiresInOpts() : base() { }

            public int? expiresIn { get; set; }
        }

        public class SessionListOpts : QueryParameters
        {
            public SessionListOpts() : base() { }

            public string appId { get; set; }

            public string domain { get; set; }

            public bool? includeBinaryInfo { get; set; }

            public bool? includeExpired { get; set; }

            public bool? selectAll { get; set; }
        }

        public class SessionOpts : QueryParameters
        {
            public SessionOpts() : base() { }

            public bool? includeBinaryInfo { get; set; }
        }
    }
}
