using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Models;
using Newtonsoft.Json;

namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// Calls the backend's lambda <paramref name="lambdaName"/> (which may carry a query string) and returns its responses.
        /// </summary>
        protected async Task<LambdaResponse[]> CallLambdaThroughApi(string lambdaName, string httpMethod = "GET", string body = null) {
            // The name goes into the path unescaped, so a query string in it passes through. A
            // null or empty method string makes HttpMethod throw.
            return await this.Request<LambdaResponse[]>(new HttpMethod(httpMethod), $"lambda/{lambdaName}", body);
        }

        /// <summary>
        /// Reads the body of a lambda's response as <typeparamref name="T"/>.
        /// </summary>
        protected T Deserialize<T>(LambdaResponse response) {
            // Uses Json.NET's default settings, not JSON_SETTINGS.
            return JsonConvert.DeserializeObject<T>(response.Body);
        }
    }
}
