using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
	// Token: 0x020000D2 RID: 210
	public class SyncList : IResultDatum
	{
		// Token: 0x1700013B RID: 315
		[JsonProperty("accounts")]
		public List<SyncItem> accounts { get; set; }

		// Token: 0x1700013C RID: 316
		[JsonProperty("characters")]
		public List<SyncItem> characters { get; set; }

		// Token: 0x1700013D RID: 317
		[JsonProperty("realms")]
		public List<SyncItem> realms { get; set; }

		// Token: 0x1700013E RID: 318
		[JsonProperty("realm_backups")]
		public List<SyncItem> realmBackups { get; set; }

		// Token: 0x1700013F RID: 319
		public JToken originalJson { get; set; }

		[JsonProperty]
		public object[] items { get; set; }

		[JsonProperty]
		public object types { get; set; }

		[JsonProperty]
		public List<SyncItem> SyncItems { get; set; } = new List<SyncItem>();
	}
}
