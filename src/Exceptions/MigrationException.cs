namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that an error occurred while migrating to TalreZa.
    /// </summary>
    public class MigrationException : TalreZaException
    {
        /// <summary>
        /// Carries the caller's message unchanged, with no migration data attached.
        /// </summary>
        public MigrationException(string message) : base(message) { }
    }
}
