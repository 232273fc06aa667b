using TalreZa.Http;

namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// Sends requests to a URL of the backend.
        /// </summary>
        protected HttpRequests Http => new HttpRequests(this.sdk);

        /// <summary>
        /// The SDK's options; <see cref="TalreZaOptions.URL"/> is the SDK's base URL.
        /// </summary>
        protected TalreZaOptions Options => new TalreZaOptions { URL = this.sdk.baseUrl?.TrimEnd('/') };
    }
}
