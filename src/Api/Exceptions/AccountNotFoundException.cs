using TalreZa.Exceptions;

namespace TalreZa.Api.Exceptions
{
    /// <summary>
    /// Exception indicating that a session was registered for an account that doesn't exist.
    /// </summary>
    public class AccountNotFoundException : TalreZaException
    {
        /// <summary>
        /// The message is fixed and does not carry the account ID.
        /// </summary>
        public AccountNotFoundException() : base("Account not found.") { }
    }
}
