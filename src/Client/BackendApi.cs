using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Methods;
using TalreZa.Models;
using Newtonsoft.Json;

namespace TalreZa.Client
{
    /// <summary>
    /// Posts prepared data to the backend.
    /// </summary>
    public class BackendApi : MethodsBase
    {
        public BackendApi(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// The body that posts the events as one log.
        /// </summary>
        public string ToHttpPostData(IEnumerable<LogEvent> events)
        {
            // Wrapping the events in one GameplayLog makes a single body for all of them,
            // serialized with the shared JSON_SETTINGS.
            return JsonConvert.SerializeObject(new GameplayLog { events = events }, JSON_SETTINGS);
        }

        /// <summary>
        /// Posts <paramref name="content"/> to <paramref name="endpoint"/> and reads its data as <typeparamref name="T"/>.
        /// </summary>
        public async Task<T> Post<T>(string endpoint, string content)
        {
            // The content string is passed through unchanged; ToHttpPostData builds such a string
            // for events.
            return await this.Request<T>(HttpMethod.Post, endpoint, content);
        }
    }
}
