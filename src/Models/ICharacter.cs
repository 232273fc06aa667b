using System;
using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A player character.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface ICharacter<TInfo> : IModelBase<TInfo>, IResultDatum {
		/// <summary>
		/// A character cannot be created without both its owning account and its realm, as well as
		/// a name.
		/// </summary>
		public static readonly string[] RequiredCreateFields = new string[] { "accountId", "realmId", "name" };
		/// <summary>
		/// Updates are keyed on the character's own id alone.
		/// </summary>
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

		/// <summary>
		/// The name of this character as administrators see it.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string adminName { get; set; }

		/// <summary>
		/// The email address of the player of this character.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string email { get; set; }

		/// <summary>
		/// The lockouts placed on this character.
		/// </summary>
		[JsonProperty]
		object lockouts { get; set; }

		/// <summary>
		/// The purchases made by this character.
		/// </summary>
		[JsonProperty]
		object purchases { get; set; }

		/// <summary>
		/// The locations of this character.
		/// </summary>
		[JsonProperty]
		object locations { get; set; }
	}

	/// <summary>
	/// A player character whose info is untyped.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface ICharacter : ICharacter<object> {
		/// <summary>
		/// Parameter order differs from the member order above: realmId comes before name, and info
		/// sits between email and createdAt. Check positional calls against this signature.
		/// </summary>
		public static ICharacter Create(string id, string accountId, string realmId, string name, string adminName, string email, object info, string createdAt, string updatedAt, object lockouts, object purchases, object locations) {
			// No argument is validated, so nulls pass through to the new object.
			return new Untyped {
				id = id,
				accountId = accountId,
				realmId = realmId,
				name = name,
				adminName = adminName,
				email = email,
				info = info,
				createdAt = createdAt,
				updatedAt = updatedAt,
				lockouts = lockouts,
				purchases = purchases,
				locations = locations
			};
		}

		/// <summary>
		/// Character&lt;object&gt; supplies the storage, and ICharacter makes the result returnable
		/// from Create. Being private, it is reachable only through that interface.
		/// </summary>
		private class Untyped : Character<object>, ICharacter {
		}
	}
}
