namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that the request to the API timed out.
    /// </summary>
    public class GatewayTimeoutException : TalreZaException
    {
        public GatewayTimeoutException(string requestUri) : base() { }

        private static string GetErrorMessage(string requestUri)
        {
            return null;
        }
    }
}
