using Newtonsoft.Json;

namespace TalreZa.Models
{
	// Token: 0x020000D4 RID: 212
	public class TwitchResponseData<T> where T : IResultDatum
	{
		// Token: 0x17000148 RID: 328
		[JsonProperty("pagination", NullValueHandling = NullValueHandling.Ignore)]
		public object pagination { get; private set; }

		// Token: 0x040002D2 RID: 722
		public T[] data;
	}
}
