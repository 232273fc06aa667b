using System;
using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A player session within a realm.
	/// </summary>
   [JsonObject(MemberSerialization.OptOut)]
	public interface ISession<TInfo> : IModelBase<TInfo>, IResultDatum {
		/// <summary>
		/// A session is bound to a realm, an app and a server when it is created.
		/// </summary>
		public static readonly string[] RequiredCreateFields = new string[] { "realmId", "appId", "serverId" };
		/// <summary>
		/// Unlike the other models here, updates are keyed by realmId rather than by the session
		/// id. Expiry can be carried three ways: expiresAt as text, expiresAtEpoch, or expiresIn in
		/// seconds. For example, an expiresIn of 3600 means one hour from issue.
		/// </summary>
		public static readonly string[] RequiredUpdateFields = new string[] { "realmId" };

		/// <summary>
		/// The <see cref="IRealm"/> identifier associated with this session.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string realmId { get; set; }

		/// <summary>
		/// The <see cref="IApp"/> identifier associated with this session.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string appId { get; set; }

		/// <summary>
		/// The server identifier that the application is hosted under.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
	   [JsonProperty]
		string serverId { get; set; }

		/// <summary>
		/// The human-readable <see cref="DateTime"/> date when this session will expire at.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
	   [JsonProperty]
		string expiresAt { get; set; }

		/// <summary>
		/// The UNIX epoch <see cref="DateTime"/> date when this session will expire at.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.Double"/> value.</value>
		[JsonProperty]
		Nullable<double> expiresAtEpoch { get; set; }

		/// <summary>
		/// Whether or not this session is still valid or expired.
		/// </summary>
		/// <value>Gets or sets a <see cref="Boolean"/> value.</value>
	   [JsonProperty]
		bool expired { get; set; }

		/// <summary>
		/// The identifier of this session.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string id { get; set; }

		/// <summary>
		/// Where this session is stored when it is registered.
		/// </summary>
		/// <value>Gets or sets a <see cref="SessionScope"/> value.</value>
		[JsonProperty]
		SessionScope applyTo { get; set; }

		/// <summary>
		/// A number in seconds until this session will expire.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.Int32"/> value.</value>
		[JsonProperty]
		Nullable<int> expiresIn { get; set; }
	}

	/// <summary>
	/// A player session whose info is untyped.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface ISession : ISession<object> {
	}
}
