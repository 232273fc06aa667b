using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
	// Token: 0x020000D0 RID: 208
	public class SyncItem<TInfo> : ISyncItem<TInfo>, IResultDatum
	{
		// Token: 0x17000131 RID: 305
		public string binaryHash { get; set; }

		// Token: 0x17000132 RID: 306
		public string id { get; set; }

		// Token: 0x17000133 RID: 307
		public TInfo info { get; set; }

		// Token: 0x17000134 RID: 308
		public bool isMatch { get; set; }

		// Token: 0x17000135 RID: 309
		public string name { get; set; }

		// Token: 0x17000136 RID: 310
		public int revision { get; set; }

		// Token: 0x17000137 RID: 311
		public bool enabled { get; set; }

		// Token: 0x17000138 RID: 312
		public string type { get; set; }

		// Token: 0x17000139 RID: 313
		public int? slot { get; set; }

		// Token: 0x1700013A RID: 314
		public JToken originalJson { get; set; }
	}

	public class SyncItem : SyncItem<object>
	{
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
