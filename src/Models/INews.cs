using System;
using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// An update to the game.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface INews<TInfo> : IModelBase<TInfo>, IResultDatum {
		public static readonly string[] RequiredUpsertFields = new string[] { "id" };

		/// <summary>
		/// The <see cref="System.String"/> identifier of this news item.
		/// </summary>
		[JsonProperty]
		string id { get; set; }
	}

	/// <summary>
	/// An update to the game whose info is untyped.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface INews : INews<object> {
	}
}
