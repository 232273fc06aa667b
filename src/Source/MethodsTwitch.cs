using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using TalreZa.Models;

namespace TalreZa.Methods
{
    public class TwitchMethods: MethodsBase
    {
        public TwitchMethods(DalvaTecBase sdk) : base(sdk) { }

        private const int defaultFirst = 1000;
		private const string defaultGameId = "987123848";

        public int? first
        {
            get { return _first; }
            set { _first = value; }
        }

        public string fulfillmentStatus
        {
            get { return _fulfillmentStatus; }
            set { _fulfillmentStatus = value; }
        }

        public string gameId
        {
            get { return _gameId; }
            set { _gameId = value; }
        }

        private int? _first;
        private string _fulfillmentStatus;
        private string _gameId;

        public async Task<TwitchEntitlementResponse> GetTwitchEntitlements(string accessToken, string clientId)
        {
            string responseString = await CallAPI(accessToken, clientId);

            return DeserializeTwitchResponse<TwitchEntitlementData>(responseString);
        }

        public async Task<IList<TwitchResponse>> UpdateTwitchEntitlements(
            string accessToken,
            string clientId,
            List<string> entitlementIds,
            string fulfillmentStatus)
        {
            UpdateTwitchEntitlementRequest request = new UpdateTwitchEntitlementRequest();
            request.entitlementIds = entitlementIds;
            request.fulfillmentStatus = fulfillmentStatus;
            string data = JsonConvert.SerializeObject(request);

            string responseString = await CallAPIPost(accessToken, clientId, data);

            return DeserializeTwitchResponse<UpdateTwitchEntitlementData>(responseString).data;
        }

        protected TwitchResponseData<TData> DeserializeTwitchResponse<TData>(string body) where TData: IResultDatum
        {
            return JsonConvert.DeserializeObject<TwitchResponseData<TData>>(body);
        }
    }
}
