namespace TalreZa.Responses
{
    /// <summary>
    /// Why the backend's auth refused a request.
    /// </summary>
    public enum AuthRequestStatus
    {
        /// <summary>
        /// No values are set, so the members number from 0 in this order, and reordering them
        /// changes their values.
        /// </summary>
        UserEmailOverlap,
        NotEmailFormat,
        PasswordNotEnough,
        PasswordTooMuch,
        NoUserWithEmail,
        NotRightPassword
    }
}
