using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TalreZa.Methods;
using TalreZa.Models;

namespace TalreZa.Networking
{
    /// <summary>
    /// The SDK's HTTP client for assets: editor uploads to the backend, and uploads to S3 at the URLs the backend presigns.
    /// </summary>
    public class NetworkClient : MethodsBase
    {
        /// <summary>
        /// Headers added to the next request only.
        /// </summary>
        public readonly Dictionary<string, string> AdditionalHeaders = new Dictionary<string, string>();

        public NetworkClient(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// Sends an asset to the backend's asset endpoint.
        /// </summary>
        public async Task<T> MakeRequest<T>(HttpMethod method, string body)
        {
            // The headers are copied before the clear, so they reach this request only and later
            // requests send none of them.
            var headers = new Dictionary<string, string>(this.AdditionalHeaders);
            this.AdditionalHeaders.Clear();
            var opts = new ApiRequestOpts { method = method, endpoint = "assets", requestBody = body };
            var response = await this.SendApiRequest(opts, true, headers);
            return this.ReadDataAs<T>(response, opts.endpoint, method.Method);
        }

        /// <summary>
        /// Asks the backend for a presigned URL for <paramref name="key"/> and puts <paramref name="json"/> there.
        /// </summary>
        public async Task SaveToS3(string key, string json, AssetIndexType type)
        {
            // The hash covers the exact JSON text given, computed before any request is made.
            var presign = new ApiRequestOpts
            {
                method = HttpMethod.Post,
                endpoint = "s3/presign",
                requestBody = new { key, type = type.ToString(), sha256 = ComputeSha256Hash(json) }
            };
            var snapshot = DeserializeSnapshotInfo(await this.SendApiRequest(presign)).SnapshotInfo;
            try
            {
                // JToken.Parse throws on text that is not JSON, and by then the presign request
                // has already been sent.
                await this.ExternalApiRequest(snapshot.PresignedUrl, new ExternalApiRequestOpts { requestBody = JToken.Parse(json), isS3Upload = true });
            }
            catch (HttpRequestException e)
            {
                // Only HTTP failures are reported; the bare throw rethrows them with their stack
                // trace kept, and other exceptions pass through unreported.
                new AnalyticsEvent().ReportS3Error(e.Message, snapshot.PresignedUrl);
                throw;
            }
        }
    }

    public static class S3Extensions
    {
        /// <summary>
        /// Saves a whole datum to S3 under <paramref name="key"/>, when the server flags ask for it.
        /// </summary>
        public static async Task SaveEntireDatumToS3(this string key, DalvaTecBase sdk, string json, AssetIndexType type)
        {
            // Nothing is saved unless the flag is exactly true, so missing server flags also skip
            // the save.
            if (sdk.ServerFlags?.SaveToS3 != true) return;
            await sdk.HttpClient.SaveToS3(key, json, type);
        }
    }
}

namespace TalreZa
{
    public static class ApiHelper
    {
        /// <summary>
        /// The name is upper-cased, so "post" gives POST; a null method throws.
        /// </summary>
        public static HttpMethod GetHttpMethodFromString(string method) => new HttpMethod(method.ToUpperInvariant());
    }

    public class SaveDatumSpawnpointRawResult
    {
        public class SpawnpointObjectProp
        {
            public string RequestBody;
        }
    }
}
