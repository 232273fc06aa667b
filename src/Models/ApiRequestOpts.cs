/*
 * Groups what one API request needs into one settable object: the HTTP method, endpoint, base URL,
 * version endpoint, body and query.
 */
using System.Net.Http;

namespace TalreZa.Models;

public class ApiRequestOpts : IApiRequestOpts
{
    public HttpMethod method { get; set; }

    public string endpoint { get; set; }

    public object requestBody { get; set; }

    public QueryParameters query { get; set; }

    public string versionEndpoint { get; set; }

    public string baseUrl { get; set; }
}
