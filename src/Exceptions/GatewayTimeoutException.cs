namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that the request to the API timed out.
    /// </summary>
    public class GatewayTimeoutException : TalreZaException
    {
        /// <summary>
        /// The message names only the request URI, and the error body is not kept.
        /// </summary>
        public GatewayTimeoutException(string requestUri) : base(GetErrorMessage(requestUri)) { }

        private static string GetErrorMessage(string requestUri)
        {
            return $"The request to {requestUri} timed out.";
        }
    }
}
