/*
 * Describes one API request: HTTP method, endpoint, body, query parameters, version endpoint and
 * base URL.
 */
using System.Net.Http;

namespace TalreZa.Models
{
    public interface IApiRequestOpts
    {
        HttpMethod method { get; set; }
        string endpoint { get; set; }
        object requestBody { get; set; }
        QueryParameters query { get; set; }
        string versionEndpoint { get; set; }
        string baseUrl { get; set; }
    }
}
