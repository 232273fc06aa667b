namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that the API is temporarily unavailable.
    /// </summary>
    public class ServiceUnavailableException : TalreZaException
    {
        /// <summary>
        /// HandleApiError throws this for 503 responses, with the joined error messages.
        /// </summary>
        public ServiceUnavailableException(string message) : base(message) { }
    }
}
