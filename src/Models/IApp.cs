using System;
using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A player-specific application.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IApp<TInfo> : IModelBase<TInfo>, IResultDatum {
		/// <summary>
		/// Only an update list exists here. Note that realm is always Realm&lt;object&gt;, whatever
		/// TInfo is.
		/// </summary>
		public static readonly string[] RequiredUpdateFields = new string[] { "id" };

		/// <summary>
		/// The identifier of this application.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string id { get; set; }

		/// <summary>
		/// The realm of this application.
		/// </summary>
		/// <value>Gets or sets a <see cref="Realm{TInfo}"/> value.</value>
		[JsonProperty]
		Realm<object> realm { get; set; }
	}
}
