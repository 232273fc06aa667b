using TalreZa.Exceptions;

namespace TalreZa.Methods.Login
{
    /// <summary>
    /// Exception indicating that the backend answered that the player must log in first.
    /// </summary>
    public class LoginRequiredException : TalreZaException
    {
        /// <summary>
        /// The raw response body goes into the message, so it shows whatever the backend sent.
        /// </summary>
        public LoginRequiredException(string body) : base($"Login required: {body}") { }
    }
}
