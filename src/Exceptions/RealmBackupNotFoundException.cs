namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that a realm backup was referenced but not found.
    /// </summary>
    public class RealmBackupNotFoundException : TalreZaException
    {
        /// <summary>
        /// A separate type from NotFoundException, so a missing backup can be caught on its own.
        /// </summary>
        public RealmBackupNotFoundException(string message) : base(message) { }
    }
}
