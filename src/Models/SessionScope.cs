namespace TalreZa.Models
{
    /// <summary>
    /// Where a registered session is stored.
    /// </summary>
    public enum SessionScope
    {
        /// <summary>In the app's realm and in the game realm (the default).</summary>
        App,
        /// <summary>In the game realm only.</summary>
        Static,
        /// <summary>In the app of the session's realm only.</summary>
        Nested
    }
}
