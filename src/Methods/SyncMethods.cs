/*
 * Posts a sync list to the moon_sync lambda and rebuilds a SyncList from the reply. The generic
 * overload sends only the items and reads the reply as a typed InventoryItem array. The plain
 * overload also sends the types and reads the reply as a SyncList array.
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
    public class SyncMethods: MethodsBase
    {
        public SyncMethods(DalvaTecBase sdk) : base(sdk) { }

        public async Task<SyncList> SyncItems<TInfo>(SyncList syncList) where TInfo: class
        {
            // The body is assembled by hand around the Json.NET serialization, so an items array
            // of two entries becomes {"items": [..,..]}.
            LambdaResponse[] responses = await CallLambdaThroughApi("moon_sync",
                "POST",
                "{\"items\": " + JsonConvert.SerializeObject(syncList.items) + "}");
            if (responses.Length > 0)
            {
                // Uses the base class's Deserialize on the whole first response rather than
                // parsing its Body directly.
                InventoryItem<TInfo>[] itemArrayResult = Deserialize<InventoryItem<TInfo>[]>(responses[0]);
                SyncList listResult = new SyncList();
                listResult.items = itemArrayResult;
                return listResult;
            }
            // With no responses the caller gets null, not an empty list.
            return null;
        }

        public async Task<SyncList> SyncItems(SyncList syncList)
        {
            LambdaResponse[] responses = await CallLambdaThroughApi("moon_sync",
                "POST",
                "{\"items\": " + JsonConvert.SerializeObject(syncList.items) +
                    ", \"types\": " + JsonConvert.SerializeObject(syncList.types) + "}");
            // Only the first SyncList of the returned array is used, and it replaces the input
            // rather than being merged into it.
            return (responses.Length > 0) ? JsonConvert.DeserializeObject<SyncList[]>(responses[0].Body)[0] : null;
        }
    }
}
