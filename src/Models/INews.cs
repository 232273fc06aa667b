using System;
using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// An update to the game.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface INews<TInfo> : IModelBase<TInfo>, IResultDatum {
		/// <summary>
		/// Upserts are keyed on id alone. popUpCount, isPinned and priority are nullable, so an
		/// unset value stays distinct from 0 or false.
		/// </summary>
		public static readonly string[] RequiredUpsertFields = new string[] { "id" };

		/// <summary>
		/// The <see cref="System.String"/> identifier of this news item.
		/// </summary>
		[JsonProperty]
		string id { get; set; }

		/// <summary>
		/// The human-readable date this news item is published.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string publishDate { get; set; }

		/// <summary>
		/// How many times this news item pops up.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.Int32"/> value.</value>
		[JsonProperty]
		int? popUpCount { get; set; }

		/// <summary>
		/// The title of this news item.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		[JsonProperty]
		string title { get; set; }

		/// <summary>
		/// Whether this news item is pinned.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.Boolean"/> value.</value>
		[JsonProperty]
		bool? isPinned { get; set; }

		/// <summary>
		/// The priority of this news item.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.Int32"/> value.</value>
		[JsonProperty]
		int? priority { get; set; }
	}

	/// <summary>
	/// An update to the game whose info is untyped.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface INews : INews<object> {
		/// <summary>
		/// A copy of this news item as a <see cref="News{TInfo}"/>.
		/// </summary>
		public INews<object> rebaked() {
			// Only these seven members are carried into the copy. A member added to INews later is
			// dropped unless it is listed here.
			return new News<object> {
				id = id,
				publishDate = publishDate,
				popUpCount = popUpCount,
				title = title,
				isPinned = isPinned,
				info = info,
				priority = priority
			};
		}
	}
}
