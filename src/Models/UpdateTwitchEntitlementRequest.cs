using System.Collections.Generic;
using Newtonsoft.Json;

namespace TalreZa.Models
{
	/// <summary>
	/// The request that sets the fulfillment status of drops entitlements.
	/// </summary>
	public class UpdateTwitchEntitlementRequest
	{
		/// <summary>
		/// The JSON names are snake_case, while the C# names are not.
		/// </summary>
		[JsonProperty("entitlement_ids")]
		public List<string> entitlementIds { get; set; }

		[JsonProperty("fulfillment_status")]
		public string fulfillmentStatus { get; set; }
	}
}
