/*
 * Groups sync items into lists bound to named JSON keys, alongside untyped items and types fields
 * and the raw JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
	public class SyncList : IResultDatum
	{
		[JsonProperty("accounts")]
		public List<SyncItem> accounts { get; set; }

		[JsonProperty("characters")]
		public List<SyncItem> characters { get; set; }

		[JsonProperty("realms")]
		public List<SyncItem> realms { get; set; }

		[JsonProperty("realm_backups")]
		public List<SyncItem> realmBackups { get; set; }

		public JToken originalJson { get; set; }

		[JsonProperty]
		public object[] items { get; set; }

		[JsonProperty]
		public object types { get; set; }

		/// <summary>
		/// Starts empty, so it is non-null unless replaced with null.
		/// </summary>
		[JsonProperty]
		public List<SyncItem> SyncItems { get; set; } = new List<SyncItem>();
	}
}
