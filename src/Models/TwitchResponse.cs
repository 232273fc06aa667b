/*
 * Holds a status string and a list of ids, plus the raw JSON token.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
	public class TwitchResponse : ITwitchResponse, IResultDatum
	{
		public string status { get; private set; }

		public List<string> ids { get; private set; }

		public JToken originalJson { get; set; }
	}
}
