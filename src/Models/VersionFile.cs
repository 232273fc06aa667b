namespace TalreZa.Models
{
    /// <summary>
    /// The version asset that the build writes to Resources/version.json.
    /// </summary>
    public class VersionFile : UnityEngine.ScriptableObject
    {
        public string BuildTime;
        public string PackageDate;
    }
}
