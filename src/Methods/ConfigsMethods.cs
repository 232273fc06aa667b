/*
 * Wraps the configs endpoints of the server API. Each call posts a JSON body through the shared
 * moonClient, checks that the response has data, and reads it as an array of Config records.
 * Generic methods take the info type, and the non-generic overloads forward to them with object.
 * Upsert signs the config's data with the client's signer before sending it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

using TalreZa.Models;
using TalreZa.Models.Responses;
using TalreZa.Methods.Opts;

using static TalreZa.Methods.Opts.ConfigMethodOpts;

namespace TalreZa.Methods
{
  public class ConfigsMethods : MethodsBase
  {
    public ConfigsMethods(DalvaTecBase sdk) : base(sdk) { }


    /// <summary>
    /// Sends the single id inside an ids array and returns the first record in the reply; throws a
    /// RequestFailed error with code 404 when the response carries no data.
    /// </summary>
    public async Task<IConfig<TInfo>> DeleteConfig<TInfo>(string id) where TInfo : class
    {
      var resp = await this.moonClient.SendHttpMethod("/api/configs/delete", HttpMethod.Post, new
      {
        ids = new []{ id },
      });

      if (resp.data is null)
        throw Helpers.CreateError("RequestFailed", "Failed to get content", 404);
      
      var configs = await resp.GetResponse<Config<TInfo>[]>();
      
      return configs[0];
    }

    public async Task<IConfig<object>> DeleteConfig(string id)
    {
      return await this.DeleteConfig<object>(id);
    }

    /// <summary>
    /// Posts opts as options, which is null when omitted through the Optional attribute, and
    /// returns every record the server sends back.
    /// </summary>
    public async Task<IList<IConfig<TInfo>>> GetConfigs_AdminOnly<TInfo>([Optional] ConfigOpts opts) where TInfo : class
    {
      var resp = await this.moonClient.SendHttpMethod("/api/configs/getAll", HttpMethod.Post, new
      {
        options = opts,
      });

      if (resp.data is null)
        throw Helpers.CreateError("RequestFailed", "Failed to get content", 404);
      
      return await resp.GetResponse<Config<TInfo>[]>();
    }

    public async Task<IList<IConfig<object>>> GetConfigs_AdminOnly([Optional] ConfigOpts opts)
    {
      return await this.GetConfigs_AdminOnly<object>(opts);
    }

    /// <summary>
    /// Sends the id with the options and keeps only the first returned record.
    /// </summary>
    public async Task<IConfig<TInfo>> GetConfig<TInfo>(string id, [Optional] ConfigOpts opts) where TInfo : class
    {
      var resp = await this.moonClient.SendHttpMethod("/api/configs/getOne", HttpMethod.Post, new
      {
        id = id,
        options = opts,
      });

      if (resp.data is null)
        throw Helpers.CreateError("RequestFailed", "Failed to get content", 404);
      
      var configs = await resp.GetResponse<Config<TInfo>[]>();
      
      return configs[0];
    }

    public async Task<IConfig<object>> GetConfig(string id, [Optional] ConfigOpts opts)
    {
      return await this.GetConfig<object>(id, opts);
    }

    public async Task<Config<T>> UpsertConfig<T>(IConfig<T> config, [Optional] ConfigOpts opts)
    {
      // The signature covers only data; when data is null, sig keeps whatever value it already
      // had.
      if (config.data != null)
      {
        MemoryStream stream = new MemoryStream();
        stream.Write(this.moonClient.signer.Encode(config.data));
        // The encoded bytes pass through a MemoryStream and are stored as Base64 in config.sig,
        // set on the caller's own object before the request goes out.
        config.sig = Convert.ToBase64String(stream.ToArray());
      }
      
      // This body is converted to a dictionary before sending, while the other calls pass the
      // anonymous object as it is.
      var resp = await this.moonClient.SendHttpMethod("/api/configs/upsert", HttpMethod.Post, JsonToDict.ConvertToDictionary(new 
      {
        configs = new []{ config },
        options = opts,
      }));

      if (resp.data is null)
        throw Helpers.CreateError("RequestFailed", "Failed to get content", 404);
      
      var configs = await resp.GetResponse<Config<T>[]>();
      
      return configs[0];
    }
    
    public async Task<Config<object>> UpsertConfig(IConfig config)
    {
      return await this.UpsertConfig<object>(config);
    }
    
    /// <summary>
    /// Upserts a new config whose data is an object with one key set to value, with no options.
    /// </summary>
    public async Task<Config<object>> UpsertConfig()
    {
      var config = new
      {
        data = new
        {
          key = "value",
        },
      };

      return await this.UpsertConfig(new Config<object>(config.data));
    }

    /// <summary>
    /// Reads the server flags config; its Data is null when there is none.
    /// </summary>
    public async Task<ConfigFlagsResponse> GetFlags(string configId)
    {
      var resp = await this.moonClient.SendHttpMethod("/api/configs/getOne", HttpMethod.Post, new
      {
        id = configId,
      });

      // Here an empty response does not throw as it does in GetConfig; a default
      // ConfigFlagsResponse is returned.
      if (resp.data is null)
        return new ConfigFlagsResponse();

      var configs = await resp.GetResponse<Config<ConfigServerFlagInfo>[]>();

      // Only the info of the first record is kept.
      return new ConfigFlagsResponse { Data = configs[0].info };
    }
  }
}
