/*
 * Wraps an HttpClient behind ITalreZaHttpClient and passes each send straight through with the
 * token of the given cancellation source.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace TalreZa.Models {
    public class TalreZaHttpClient : ITalreZaHttpClient {
        private HttpClient internalClient;

        /// <summary>
        /// When no client is passed, a new HttpClient is created here.
        /// </summary>
        public TalreZaHttpClient(HttpClient internalClient = null) {
            this.internalClient = internalClient ?? new HttpClient();
        }

        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, System.Threading.CancellationTokenSource source) {
            return await internalClient.SendAsync(request, source.Token);
        }

        /// <summary>
        /// Returns the wrapped client's own header collection, so changes made here apply to every
        /// later request it sends.
        /// </summary>
        public HttpRequestHeaders DefaultRequestHeaders {
            get {
                return internalClient.DefaultRequestHeaders;
            }
        }
    }
}
