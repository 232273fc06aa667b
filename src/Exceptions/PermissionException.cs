namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that the authenticated user does not have permission to perform a
    /// particular action.
    /// </summary>
    public class PermissionException : TalreZaException
    {
        /// <summary>
        /// HandleApiError throws this for both 401 and 403 responses.
        /// </summary>
        public PermissionException(string message) : base(message) { }
    }
}
