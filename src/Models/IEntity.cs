using System;
using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A key-value pair that is stored and managed by a server application.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IEntity<TInfo> : IModelBase<TInfo>, IResultDatum {
		/// <summary>
		/// An upsert also needs the chunk that stores the entity, while an update needs only id and
		/// realmId.
		/// </summary>
		public static readonly string[] RequiredUpsertFields = new string[] { "id", "realmId", "chunk" };
		public static readonly string[] RequiredUpdateFields = new string[] { "id", "realmId" };
		/// <summary>
		/// "entities" is not a member of this interface, so this list describes a batch rather than
		/// one entity.
		/// </summary>
		public static readonly string[] RequiredUpsertMultipleFields = new string[] { "realmId", "entities" };

		/// <summary>
		/// The identifier for this entity.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string id { get; set; }

		/// <summary>
		/// The <see cref="IRealm"/> identifier associated with this entity.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string realmId { get; set; }

		/// <summary>
		/// The part of the <see cref="IRealm"/> world data that this entity should be stored within.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string chunk { get; set; }
	}
}
