namespace TalreZa
{
    /// <summary>
    /// What part of the SDK a log line comes from.
    /// </summary>
    public enum BackendSDKLogLevel
    {
        /// <summary>
        /// Used as the log level of SDK lines such as the login queue check.
        /// </summary>
        System
    }
}
