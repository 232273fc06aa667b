namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that the authenticated user has made too many requests to the API in a
    /// given period of time.
    /// </summary>
    public class TooManyRequestsException : TalreZaException
    {
        /// <summary>
        /// HandleApiError throws this for 429 responses, with the joined error messages.
        /// </summary>
        public TooManyRequestsException(string message) : base(message) { }
    }
}
