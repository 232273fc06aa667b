/*
 * Minimal HTTP client contract: send a request under a CancellationTokenSource and expose a shared
 * set of default request headers.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
namespace TalreZa.Models
{
    public interface ITalreZaHttpClient
    {
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationTokenSource source);
        HttpRequestHeaders DefaultRequestHeaders { get; }
    }
    
}
