/*
 * Reads and updates Twitch drops entitlements by calling the Twitch API through the base class's
 * external request helper, with bearer and client-id headers. The first, gameId and
 * fulfillmentStatus properties shape the GET query and persist on the instance across calls, each
 * falling back to a constant or omission when null. Both paths deserialize into a
 * TwitchResponseData wrapper; the GET keeps data and pagination, the update keeps only data.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using TalreZa.Models;

namespace TalreZa.Methods
{
    public class TwitchMethods: MethodsBase
    {
        public TwitchMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// Page size sent when first is unset.
        /// </summary>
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

        /// <summary>
        /// Null means "use the default" for first and gameId, and "no filter" for
        /// fulfillmentStatus.
        /// </summary>
        private int? _first;
        private string _fulfillmentStatus;
        private string _gameId;

        public async Task<TwitchEntitlementResponse> GetTwitchEntitlements(string accessToken, string clientId)
        {
            string responseString = await CallAPI(accessToken, clientId);

            TwitchResponseData<TwitchEntitlementData> response = DeserializeTwitchResponse<TwitchEntitlementData>(responseString);
            // Copies data and pagination out of the generic wrapper into the public response type.
            return new TwitchEntitlementResponse { data = response.data, pagination = response.pagination };
        }

        public async Task<IList<TwitchResponse>> UpdateTwitchEntitlements(
            string accessToken,
            string clientId,
            List<string> entitlementIds,
            string fulfillmentStatus)
        {
            // Takes fulfillmentStatus from the parameter, not from the instance property used for
            // queries.
            UpdateTwitchEntitlementRequest request = new UpdateTwitchEntitlementRequest();
            request.entitlementIds = entitlementIds;
            request.fulfillmentStatus = fulfillmentStatus;
            string data = JsonConvert.SerializeObject(request);

            string responseString = await CallAPIPost(accessToken, clientId, data);

            // Pagination from the reply is discarded here.
            return DeserializeTwitchResponse<UpdateTwitchEntitlementData>(responseString).data;
        }

        protected TwitchResponseData<TData> DeserializeTwitchResponse<TData>(string body) where TData: IResultDatum
        {
            return JsonConvert.DeserializeObject<TwitchResponseData<TData>>(body);
        }

        /// <summary>
        /// Gets the drops entitlements of the first, game id and fulfillment status set on this object (else their defaults).
        /// </summary>
        private async Task<string> CallAPI(string accessToken, string clientId)
        {
            // With first and gameId both null this yields ?first=1000&game_id=987123848; gameId is
            // escaped so spaces or ampersands cannot break the query.
            string query = $"?first={first ?? defaultFirst}&game_id={Uri.EscapeDataString(gameId ?? defaultGameId)}";
            // The fulfillment_status parameter is left out entirely when unset, so entitlements of
            // every status are requested.
            if (fulfillmentStatus != null)
            {
                query += $"&fulfillment_status={Uri.EscapeDataString(fulfillmentStatus)}";
            }
            return await ExternalApiRequest(EntitlementsUrl() + query, new ExternalApiRequestOpts { method = HttpMethod.Get, headers = TwitchHeaders(accessToken, clientId) });
        }

        /// <summary>
        /// Updates drops entitlements with the JSON request <paramref name="data"/>.
        /// </summary>
        private async Task<string> CallAPIPost(string accessToken, string clientId, string data)
        {
            // The serialized request is reparsed into a JToken so the helper receives structured
            // JSON; invalid JSON would throw here before any request is sent.
            return await ExternalApiRequest(EntitlementsUrl(), new ExternalApiRequestOpts { method = HttpMethod.Patch, headers = TwitchHeaders(accessToken, clientId), requestBody = JToken.Parse(data) });
        }

        private string EntitlementsUrl()
        {
            // TrimEnd prevents a double slash, so both "base" and "base/" become
            // "base/entitlements/drops".
            return sdk.twitchDropsEntitlementsBaseUrl.TrimEnd('/') + "/entitlements/drops";
        }

        private static Dictionary<string, string> TwitchHeaders(string accessToken, string clientId)
        {
            // The access token is sent with a Bearer prefix, and the client id travels in its own
            // header.
            return new Dictionary<string, string> { { "Authorization", "Bearer " + accessToken }, { "Client-Id", clientId } };
        }
    }
}
