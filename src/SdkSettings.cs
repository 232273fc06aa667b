using System;
using System.Collections.Generic;
using System.IO;
using TalreZa.Methods;

namespace TalreZa
{
    /// <summary>
    /// What the SDK logs and verifies.
    /// </summary>
    [Flags]
    public enum SdkLogLevel
    {
        None = 0,
        VerifyChecksum = 1
    }

    /// <summary>
    /// Optional SDK features.
    /// </summary>
    [Flags]
    public enum SdkFeature
    {
        None = 0,
        SkipBuildPackaged = 1
    }

    public enum ClientEnvironment
    {
        Packaged
    }

    public class ClientOptions
    {
        public bool ExcludeDefaultBinaryInfo;
        /// <summary>
        /// Packaged is the only environment, and it is also the default.
        /// </summary>
        public ClientEnvironment Environment = ClientEnvironment.Packaged;
    }

    /// <summary>
    /// An asset the editor knows: its file, content hash and MIME type.
    /// </summary>
    public class AssetMapEntry
    {
        public string Path;
        public string Sha256;
        public string MimeType;
    }

    public class EditorSettings
    {
        public List<AssetMapEntry> AssetMap = new List<AssetMapEntry>();

        /// <summary>
        /// Recomputes the hash of every asset from its file.
        /// </summary>
        public void RegenerateAssetMap()
        {
            // Each entry is changed in place, so anyone holding these entries sees the new hashes.
            foreach (var entry in AssetMap)
            {
                // An entry with no path or a missing file keeps its old hash instead of failing.
                if (entry.Path != null && File.Exists(entry.Path))
                {
                    entry.Sha256 = MethodsBase.ComputeSha256Hash(File.ReadAllBytes(entry.Path));
                }
            }
        }
    }

    public class BuildInfo
    {
        public int BuildId;
    }

    public class LocalDataIndex
    {
        public BuildInfo BuildInfo = new BuildInfo();
    }

    /// <summary>
    /// A request that the backend answered badly.
    /// </summary>
    public class BadRequestState
    {
        public readonly string Endpoint;
        public readonly string Method;

        public BadRequestState(string endpoint, string method)
        {
            Endpoint = endpoint;
            Method = method;
        }
    }

    public static class GeneralMethodOpts
    {
        /// <summary>
        /// The trailing slash is kept here; TalreZaOptions.DefaultURI trims it.
        /// </summary>
        public const string DEFAULT_BASE_URL = "https://api.gamehost.example/";
    }
}
