using System;

namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that a token (session or registration) is probably missing.
    /// </summary>
    public class MissingTokenException : TalreZaException
    {
        /// <summary>
        /// Built from the token type and the call, e.g. "get /accounts needs a session token, and
        /// none is set."
        /// </summary>
        public MissingTokenException(string tokenType, string method, string endpoint) : base(ErrorMessage(tokenType, method, endpoint)) { }

        private static string ErrorMessage(string tokenType, string method, string endpoint)
        {
            return $"{method} {endpoint} needs a {tokenType} token, and none is set.";
        }
    }
}
