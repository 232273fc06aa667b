/*
 * Holds one synced object's fields as settable properties, generic over its info payload; the
 * non-generic SyncItem sets info to object and adds its own attribute-marked fields alongside the
 * inherited ones.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
	public class SyncItem<TInfo> : ISyncItem<TInfo>, IResultDatum
	{
		public string binaryHash { get; set; }

		public string id { get; set; }

		public TInfo info { get; set; }

		public bool isMatch { get; set; }

		public string name { get; set; }

		public int revision { get; set; }

		public bool enabled { get; set; }

		public string type { get; set; }

		public int? slot { get; set; }

		public JToken originalJson { get; set; }
	}

	public class SyncItem : SyncItem<object>
	{
		/// <summary>
		/// An unnamed JsonProperty keeps the member name, so this maps to the key "Type".
		/// </summary>
		[JsonProperty]
		public ObjectType Type { get; set; }

		[JsonProperty]
		public string ObjectId { get; set; }

		[JsonProperty]
		public int Rev { get; set; }

		[JsonProperty]
		public int? SlotNumber { get; set; }

		[JsonProperty]
		public bool IsConflicts { get; set; }

		[JsonProperty]
		public int LocalRev { get; set; }
	}
}
