using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Models;

namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// Sends a request to the backend at <paramref name="path"/> with the query values and the options' query, and reads its data as <typeparamref name="T"/>.
        /// </summary>
        protected Task<T> Fetch<T>(HttpMethod method, string path, Dictionary<string, string> query = null, object body = null, QueryParameters opts = null) {
            // Only values are URL-encoded, and keys go as given. Example: {a: "x y"} with an
            // options query "limit=5" gives "path?a=x+y&limit=5".
            var parameters = (query ?? new Dictionary<string, string>()).Select(p => $"{p.Key}={WebUtility.UrlEncode(p.Value)}").ToList();
            var optsQuery = opts?.ToString();
            if (!string.IsNullOrEmpty(optsQuery)) parameters.Add(optsQuery);
            // No '?' is added when there is neither a query value nor an options query.
            var endpoint = parameters.Count == 0 ? path : path + "?" + string.Join("&", parameters);
            return this.Request<T>(method, endpoint, body);
        }
    }
}
