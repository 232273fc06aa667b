using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Client;
using TalreZa.Models;

namespace TalreZa.Methods {
    public partial class MethodsBase {
        /// <summary>
        /// Posts prepared data to the backend.
        /// </summary>
        protected BackendApi backendApi => new BackendApi(this.sdk);

        /// <summary>
        /// Gets the gameplay logs at <paramref name="endpoint"/>.
        /// </summary>
        protected async Task<IEnumerable<IGameplayLog>> GetLogs(string endpoint) {
            // A GET relative to the SDK's base URL; the array itself is returned as the
            // enumerable.
            return await this.Get<GameplayLog[]>(endpoint);
        }
    }
}
