namespace TalreZa.Methods
{
    public class MigrationChainLink
    {
        public string version;
        public MigrationChainLink previousVersion;
        public MigrationChainLink nextVersion;
    }
}
