/*
 * Fetches a status record through the shared lambda-call helper and returns the first element of
 * the first response body; Get503 asks for a test mode and hands back the raw first response.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TalreZa.Models;

namespace TalreZa.Methods
{
    public class StatusMethods: MethodsBase
    {
        public StatusMethods(DalvaTecBase sdk) : base(sdk) { }

        public async Task<TalreZa.Models.IStatus> GetStatus()
        {
            LambdaResponse[] responses = await CallLambdaThroughApi("moon_status");
            // Returns null when no response arrives; otherwise the body must be a JSON array of
            // Status, and only its first element is kept.
            return (responses.Length > 0) ? JsonConvert.DeserializeObject<Status[]>(responses[0].Body)[0] : null;
        }

        public async Task<LambdaResponse> Get503()
        {
            LambdaResponse[] responses = await CallLambdaThroughApi("moon_status?mode=test_503");
            return (responses.Length > 0) ? responses[0] : null;
        }
    }
}
