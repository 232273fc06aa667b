/*
 * Wraps an array of result data and pagination.
 */
using Newtonsoft.Json;

namespace TalreZa.Models
{
	public class TwitchResponseData<T> where T : IResultDatum
	{
		/// <summary>
		/// A null pagination is left out when serializing.
		/// </summary>
		[JsonProperty("pagination", NullValueHandling = NullValueHandling.Ignore)]
		public object pagination { get; private set; }

		public T[] data;
	}
}
