namespace TalreZa
{
    /// <summary>
    /// C# copies a const value into the assemblies that use it, so changing it means rebuilding
    /// them.
    /// </summary>
    public static class TalreZaConstants
    {
        /// <summary>
        /// The app ID of TalreZa itself, under which app sessions are stored in the game realm.
        /// </summary>
        public const string TalreZaAppId = "talreza";
    }
}
