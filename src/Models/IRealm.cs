using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A game world, that may contain any number of <see cref="ICharacter"/>(s).
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IRealm<TInfo> : IModelBase<TInfo>, IResultDatum {
		public static readonly string[] RequiredCreateFields = new string[] { "accountId", "name" };
		public static readonly string[] RequiredUpdateFields = new string[] { "id" };

		/// <summary>
		/// The identifier of this realm.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string id { get; set; }

		/// <summary>
		/// The <see cref="IAccount"/> identifier that owns this realm.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string accountId { get; set; }

		/// <summary>
		/// The name of this realm, in human-readable format.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string name { get; set; }
	}

	/// <summary>
	/// A game world, that may contain any number of <see cref="ICharacter"/>(s). This particular type represents 'backup' information on a realm.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
  public interface IRealmBackup<TInfo> : IRealm<TInfo>, IModelBase<TInfo>, IResultDatum {
    public static readonly string[] RequiredCreateFields = new string[] { "slot" };

    /// <summary>
    /// The backup slot this realm information came from.
    /// </summary>
    /// <value>Gets or sets an <see cref="System.Int32"/> value.</value>
    [JsonProperty]
    int slot { get; set; }
  }
}
