using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A user account that manages their information.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IAccount<TInfo> : IModelBase<TInfo>, IResultDatum {
		/// <summary>
		/// Entries are the members' JSON names. Keep them in step with the properties below if
		/// either is renamed.
		/// </summary>
		public static readonly string[] RequiredCreateFields = new string[] { "name" };
		/// <summary>
		/// An update lists only the id, while a create lists only the name.
		/// </summary>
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

		/// <summary>
		/// The name this account shows to other players.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string displayName { get; set; }

		/// <summary>
		/// The platform player connected to this account.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string connectedPlayer { get; set; }

		/// <summary>
		/// The human-readable date this account was last active.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string lastActive { get; set; }
	}

	/// <summary>
	/// A user account whose info is untyped.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IAccount : IAccount<object> {
		/// <summary>
		/// Every argument is copied straight across without checks, so any of them may be null.
		/// </summary>
		public static IAccount Create(string id, string name, string displayName, object info, string connectedPlayer, string lastActive, string createdAt, string updatedAt) {
			// The concrete Account is returned through the interface, so callers depend only on
			// IAccount.
			return new Account {
				id = id,
				name = name,
				displayName = displayName,
				info = info,
				connectedPlayer = connectedPlayer,
				lastActive = lastActive,
				createdAt = createdAt,
				updatedAt = updatedAt
			};
		}
	}
}
