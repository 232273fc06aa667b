using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A game world, that may contain any number of <see cref="ICharacter"/>(s).
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IRealm<TInfo> : IModelBase<TInfo>, IResultDatum {
		/// <summary>
		/// A realm is created under an owning account and must have a name.
		/// </summary>
		public static readonly string[] RequiredCreateFields = new string[] { "accountId", "name" };
		/// <summary>
		/// Updates are keyed on the realm's id alone.
		/// </summary>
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

		/// <summary>
		/// The identifier of the realm this realm is an instance of.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string instanceOfId { get; set; }

		/// <summary>
		/// The status of this realm.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string status { get; set; }

		/// <summary>
		/// The lockouts placed on this realm.
		/// </summary>
		[JsonProperty]
		object lockouts { get; set; }

		/// <summary>
		/// The locations of this realm.
		/// </summary>
		[JsonProperty]
		object locations { get; set; }

		/// <summary>
		/// The <see cref="IApp"/> identifier that hosts this realm.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string appId { get; set; }

		/// <summary>
		/// The settings of this realm.
		/// </summary>
		[JsonProperty]
		RealmSettings settings { get; set; }
	}

	/// <summary>
	/// A game world whose info is untyped.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IRealm : IRealm<object> {
		/// <summary>
		/// appId and settings are not parameters, so a realm built here leaves them at their
		/// defaults until they are set separately.
		/// </summary>
		public static IRealm Create(string id, string accountId, string name, string instanceOfId, string status, object info, string createdAt, string updatedAt, object lockouts, object locations) {
			// No argument is validated, so any field may come through null.
			return new Untyped {
				id = id,
				accountId = accountId,
				name = name,
				instanceOfId = instanceOfId,
				status = status,
				info = info,
				createdAt = createdAt,
				updatedAt = updatedAt,
				lockouts = lockouts,
				locations = locations
			};
		}

		/// <summary>
		/// Realm&lt;object&gt; supplies the storage, and IRealm makes the result returnable from
		/// Create. Being private, it is reachable only through that interface.
		/// </summary>
		private class Untyped : Realm<object>, IRealm {
		}
	}

	/// <summary>
	/// A game world, that may contain any number of <see cref="ICharacter"/>(s). This particular type represents 'backup' information on a realm.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
  public interface IRealmBackup<TInfo> : IRealm<TInfo>, IModelBase<TInfo>, IResultDatum {
    /// <summary>
    /// This list holds only "slot". It does not include the realm's own create fields, so a caller
    /// checking both must consult both lists.
    /// </summary>
    public static readonly string[] RequiredCreateFields = new string[] { "slot" };

    /// <summary>
    /// The backup slot this realm information came from.
    /// </summary>
    /// <value>Gets or sets an <see cref="System.Int32"/> value.</value>
    [JsonProperty]
    int slot { get; set; }
  }
}
