using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
	// Token: 0x020000D5 RID: 213
	public class TwitchResponse : ITwitchResponse, IResultDatum
	{
		// Token: 0x17000149 RID: 329
		public string status { get; private set; }

		// Token: 0x1700014A RID: 330
		public List<string> ids { get; private set; }

		// Token: 0x1700014B RID: 331
		public JToken originalJson { get; set; }
	}
}
