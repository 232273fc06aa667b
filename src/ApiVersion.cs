namespace TalreZa
{
    /// <summary>
    /// Versions of the backend API, as they appear in its paths.
    /// </summary>
    public enum ApiVersion
    {
        /// <summary>
        /// The value, not the name, is the number written into paths.
        /// </summary>
        V2 = 2
    }
}
