namespace TalreZa.Models.Responses
{
    /// <summary>
    /// The flags config's info, or null when there is none.
    /// </summary>
    public class ConfigFlagsResponse
    {
        public ConfigServerFlagInfo Data;
    }
}
