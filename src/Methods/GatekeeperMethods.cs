/*
 * Asks the gatekeeper for the endpoint list of an environment, sending requests to the SDK's
 * gatekeeper base URL instead of the default one. One overload takes the environment id from the
 * client and adds options, while the other takes the id as an argument.
 */
using System.Net.Http;
using System.Threading.Tasks;

using TalreZa.Models;

namespace TalreZa.Methods
{
  public class GatekeeperMethods : MethodsBase
  {
    public GatekeeperMethods(DalvaTecBase sdk) : base(sdk) { }

    /// <summary>
    /// The gatekeeper is called at the SDK's gatekeeperBaseUrl when it is set.
    /// </summary>
    protected override string moonBaseUrl => this.sdk.gatekeeperBaseUrl;

    /// <summary>
    /// Reads the response as an array and returns its first element.
    /// </summary>
    public async Task<GatekeeperEndpointsFromId> GetEndpoints(IGatekeeperOpts opts)
    {
      var resp = await this.moonClient.SendHttpMethod("/api/gatekeeper/getEndpoints", HttpMethod.Post, new
      {
        environmentId = this.moonClient.environmentId,
        options = opts,
      });
      var result = await resp.GetResponse<GatekeeperEndpointsFromId[]>();
      
      return result[0];
    }
    
    /// <summary>
    /// Sends no options and reads the response as a single object, not as an array.
    /// </summary>
    public async Task<GatekeeperEndpointsFromId> GetEndpoints(string environmentId)
    {
      var resp = await this.moonClient.SendHttpMethod("/api/gatekeeper/getEndpoints", HttpMethod.Post, new
      {
        environmentId = environmentId,
      });
      return await resp.GetResponse<GatekeeperEndpointsFromId>();
    }
  }
}
