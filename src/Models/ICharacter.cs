using System;
using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A player character.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface ICharacter<TInfo> : IModelBase<TInfo>, IResultDatum {
		public static readonly string[] RequiredCreateFields = new string[] { "accountId", "realmId", "name" };
		public static readonly string[] RequiredUpdateFields = new string[] { "id" };

		/// <summary>
		/// The identifier for this character.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string id { get; set; }

		/// <summary>
		/// The <see cref="IAccount"/> identifier associated with this character.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string accountId { get; set; }

		/// <summary>
		/// The name of this character.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string name { get; set; }

		/// <summary>
		/// The identifier of the <see cref="IRealm"/> that this character should be stored within.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string realmId { get; set; }
	}
}
