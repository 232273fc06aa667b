using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Exceptions;
using TalreZa.Methods;
using TalreZa.Models;

namespace TalreZa.Http
{
    /// <summary>
    /// Sends requests to a URL of the backend through the SDK's transport, answering with the response's status.
    /// </summary>
    public class HttpRequests : MethodsBase
    {
        public HttpRequests(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// Sends <paramref name="json"/> as a DELETE to <paramref name="url"/>; a missing item answers 404.
        /// </summary>
        public async Task<HttpResponseMessage> Delete(string url, string json)
        {
            // Only a 404 is turned into a response; every other failure still throws to the
            // caller.
            try
            {
                // The whole URL goes in as the base, with an empty endpoint.
                await this.SendApiRequest(new ApiRequestOpts { method = HttpMethod.Delete, baseUrl = url, endpoint = "", requestBody = json });
                // The response carries only a status; the API's body is not passed back.
                return new HttpResponseMessage(HttpStatusCode.OK);
            }
            catch (NotFoundException)
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }
        }
    }
}
