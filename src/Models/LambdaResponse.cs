using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models {
	/// <summary>
	/// Wraps responses from AWS Lambda functions, or Gatekeeper.
	/// </summary>
	public class LambdaResponse : IResultDatum {
		/// <summary>
		/// The original value of the raw json returned.
		/// </summary>
		public JToken originalJson { get; set; }

		/// <summary>
		/// Any errors returned with the response.
		/// </summary>
		public ApiError[] errors;

		/// <summary>
		/// The body the function returned, as JSON.
		/// </summary>
		[JsonProperty("body")]
		public string Body { get; set; }
	}
}
