using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A user account that manages their information.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IAccount<TInfo> : IModelBase<TInfo>, IResultDatum {
		public static readonly string[] RequiredCreateFields = new string[] { "name" };
		public static readonly string[] RequiredUpdateFields = new string[] { "id" };

		/// <summary>
		/// The identifier for this account.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string id { get; set; }

		/// <summary>
		/// The name of this account.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string name { get; set; }
	}
}
