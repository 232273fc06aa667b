using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TalreZa.Models;

namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// Created on first use and then reused for this instance.
        /// </summary>
        private MoonClient _moonClient;

        /// <summary>
        /// The Moon web client through which the configs and gatekeeper methods call the backend.
        /// </summary>
        protected MoonClient moonClient => this._moonClient ??= new MoonClient(this);

        /// <summary>
        /// The URL that <see cref="moonClient"/> calls; null means the SDK's baseUrl.
        /// </summary>
        protected virtual string moonBaseUrl => null;

        /// <summary>
        /// Sends Moon requests ("/api/...") through the SDK's transport.
        /// </summary>
        protected class MoonClient {
            private readonly MethodsBase methods;

            /// <summary>
            /// Signs config data.
            /// </summary>
            public readonly MoonSigner signer = new MoonSigner();

            /// <summary>
            /// The Moon environment the game runs in.
            /// </summary>
            public string environmentId => EnvironmentConfig.Environment;

            public MoonClient(MethodsBase methods) {
                this.methods = methods;
            }

            public async Task<MoonResponse> SendHttpMethod(string path, HttpMethod method, object body) {
                // A null moonBaseUrl falls back in SendApiRequest to the SDK's baseUrl, then the
                // default base URL. GatekeeperMethods overrides it.
                var opts = new ApiRequestOpts {
                    method = method,
                    endpoint = path,
                    requestBody = body,
                    baseUrl = this.methods.moonBaseUrl
                };
                // Sent without the build ID header and without extra headers.
                var text = await this.methods.SendApiRequest(opts);
                return new MoonResponse(this.methods, text, opts);
            }
        }

        /// <summary>
        /// A Moon answer: its data, or null when it holds none.
        /// </summary>
        protected class MoonResponse {
            private readonly MethodsBase methods;
            private readonly string body;
            private readonly ApiRequestOpts opts;

            public readonly object data;

            public MoonResponse(MethodsBase methods, string body, ApiRequestOpts opts) {
                this.methods = methods;
                this.body = body;
                this.opts = opts;
                // Only an array under "data" counts. A body that is not a JSON object makes
                // JObject.Parse throw.
                var items = string.IsNullOrEmpty(body) ? null : JObject.Parse(body)["data"] as JArray;
                // An empty array is stored as null, so callers need test only for null.
                this.data = items?.Count > 0 ? items : null;
            }

            /// <summary>
            /// Reads the answer's data as <typeparamref name="T"/>: an array of data, or the first datum.
            /// </summary>
            public Task<T> GetResponse<T>() {
                // Reparses the body through ReadData, which throws on an empty body or one with
                // neither data nor errors. The data field is not used here.
                return Task.FromResult(this.methods.ReadDataAs<T>(this.body, this.opts.endpoint, this.opts.method.Method));
            }
        }

        /// <summary>
        /// Computes a signature from data: the SHA-256 of its JSON.
        /// </summary>
        protected class MoonSigner {
            public byte[] Encode(object data) {
                // JSON_SETTINGS omits nulls and keeps dictionary keys unrenamed, so equal objects
                // give equal bytes. Returns the raw 32-byte digest, not hex.
                return System.Security.Cryptography.SHA256.HashData(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data, JSON_SETTINGS)));
            }
        }
    }
}
