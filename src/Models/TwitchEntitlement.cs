using System;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
	// Token: 0x020000D3 RID: 211
	public class TwitchEntitlement : ITwitchEntitlement, IResultDatum
	{
		// Token: 0x17000140 RID: 320
		public string id { get; private set; }

		// Token: 0x17000141 RID: 321
		public string benefit_id { get; private set; }

		// Token: 0x17000142 RID: 322
		public DateTime timestamp { get; private set; }

		// Token: 0x17000143 RID: 323
		public string user_id { get; private set; }

		// Token: 0x17000144 RID: 324
		public string game_id { get; private set; }

		// Token: 0x17000145 RID: 325
		public string fulfillment_status { get; private set; }

		// Token: 0x17000146 RID: 326
		public DateTime last_updated { get; private set; }

		// Token: 0x17000147 RID: 327
		public JToken originalJson { get; set; }
	}
}
