namespace TalreZa.Client
{
    /// <summary>
    /// Endpoints of the backend.
    /// </summary>
    public static class BackendEndpoints
    {
        /// <summary>
        /// Both constants hold the same path, so changing one alone separates them.
        /// </summary>
        public const string CreateGameplayLogsEndpoint = "logs/gameplay";

        public const string GetGameplayLogs = "logs/gameplay";
    }
}
