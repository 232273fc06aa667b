using System.Collections.Generic;

namespace TalreZa.Models
{
	// Token: 0x020000D6 RID: 214
	public class TwitchEntitlementResponse
	{
		// Token: 0x1700014C RID: 332
		public IList<TwitchEntitlement> data { get; set; }

		// Token: 0x1700014D RID: 333
		public object pagination { get; set; }
	}
}
