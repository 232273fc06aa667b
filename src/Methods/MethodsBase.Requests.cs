using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Models;

namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// Gets <paramref name="url"/> (relative to the backend, with its query) and reads its data as <typeparamref name="T"/>.
        /// </summary>
        protected Task<T> Get<T>(string url) => this.Request<T>(HttpMethod.Get, url, null);

        /// <summary>
        /// Posts <paramref name="body"/> to <paramref name="url"/> (relative to the backend) and reads its data as <typeparamref name="T"/>.
        /// </summary>
        protected Task<T> Post<T>(string url, object body) => this.Request<T>(HttpMethod.Post, url, body);

        /// <summary>
        /// Deletes at <paramref name="url"/> (relative to the backend) and reads its data as <typeparamref name="T"/>.
        /// </summary>
        protected Task<T> Delete<T>(string url) => this.Request<T>(HttpMethod.Delete, url, null);

        /// <summary>
        /// Sends <paramref name="body"/> to <paramref name="url"/> (relative to <paramref name="baseUrl"/>, the SDK's baseUrl when null) and reads its data as <typeparamref name="T"/>.
        /// </summary>
        protected Task<T> Request<T>(HttpMethod method, string url, object body, string baseUrl = null) =>
            this.ApiRequestAs<T>(new ApiRequestOpts { method = method, endpoint = url, requestBody = body, baseUrl = baseUrl });
    }
}
