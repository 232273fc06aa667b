namespace TalreZa
{
    /// <summary>
    /// The Moon environment the game runs in, unless options override it.
    /// </summary>
    public static class EnvironmentConfig
    {
        public static string Environment = "production";
    }
}
