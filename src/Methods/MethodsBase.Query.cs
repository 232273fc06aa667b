using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Methods.Opts;
using TalreZa.Models;

namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// The backend's endpoints named by the Methods.
        /// </summary>
        public static class Methods {
            /// <summary>
            /// Path segment for the query endpoint.
            /// </summary>
            public const string Query = "query";
        }

        /// <summary>
        /// Posts the select query to <paramref name="endpoint"/> with the options' query, and reads its data as <typeparamref name="T"/>.
        /// </summary>
        protected Task<T> Fetch<T>(string endpoint, SelectQueryOpts selectOpts, QueryMethodOpts opts) {
            // A null opts appends nothing. Stringify's output is appended directly, so it must
            // carry its own '?'.
            return this.Post<T>(endpoint + opts?.Stringify(), selectOpts);
        }
    }
}
