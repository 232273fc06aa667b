using TalreZa.Methods;

namespace TalreZa
{
    /// <summary>
    /// The SDK's options as the Methods read them.
    /// </summary>
    public class TalreZaOptions
    {
        /// <summary>
        /// The base URL used when the SDK has none.
        /// </summary>
        public static readonly string DefaultURI = GeneralMethodOpts.DEFAULT_BASE_URL.TrimEnd('/');

        /// <summary>
        /// The SDK's base URL, without a trailing slash.
        /// </summary>
        public string URL;
    }
}
