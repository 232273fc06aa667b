/*
 * Holds one entitlement record: ids, a fulfillment status, two timestamps and the raw JSON.
 */
using System;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
	public class TwitchEntitlement : ITwitchEntitlement, IResultDatum
	{
		/// <summary>
		/// Setters are private, so only this class can assign these values.
		/// </summary>
		public string id { get; private set; }

		public string benefit_id { get; private set; }

		public DateTime timestamp { get; private set; }

		public string user_id { get; private set; }

		public string game_id { get; private set; }

		public string fulfillment_status { get; private set; }

		public DateTime last_updated { get; private set; }

		public JToken originalJson { get; set; }
	}
}
