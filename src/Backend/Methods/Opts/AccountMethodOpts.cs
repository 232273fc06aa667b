namespace TalreZa.Methods.Opts
{
    public class AccountMethodOpts
    {
        public class AccountAdminOnlyOpts : QueryParameters
        {
            public string domain { get; set; }
            public bool? includeBinaryInfo { get; set; }
            public string name { get; set; }
            public bool? selectAll { get; set; }
        }

        public class AccountOpts : QueryParameters
        {
            public bool? includeBinaryInfo { get; set; }
        }

        public class AccountCharacterRealmOpts : QueryParameters
        {
            public string domain { get; set; }
            public bool? includeBinaryInfo { get; set; }
            public string name { get; set; }
        }

        public class DeleteAccountOpts : QueryParameters
        {
            public bool? cascade { get; set; }
        }
    }
}
