using System;

namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that the queued login failed
    /// </summary>
    public class LoginQueueException : TalreZaException
    {
        /// <summary>
        /// Thrown when a queued login fails; the message passed here is the whole exception text.
        /// </summary>
        public LoginQueueException(string message, string? callStack = null, string? method = null, string? baseUrl = null, string? endpoint = null, object? requestBody = null) : base(message) { }
    }
}
