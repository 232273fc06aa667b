namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that the API timed out or did not return a meaningful response and the
    /// SDK has transitioned to offline mode.
    /// </summary>
    public class OfflineException : TalreZaException
    {
        /// <summary>
        /// Only the message is kept; callers must say in it what failed.
        /// </summary>
        public OfflineException(string message) : base(message) { }
    }
}
