namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that an error occurred while syncing to the backend.
    /// </summary>
    public class SyncToBackendException : TalreZaException
    {
        /// <summary>
        /// Only the message is kept; no sync state is attached to it.
        /// </summary>
        public SyncToBackendException(string message) : base(message) { }
    }
}
