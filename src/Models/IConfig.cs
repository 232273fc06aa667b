using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A game configuration entry.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IConfig<TInfo> : IModelBase<TInfo>, IResultDatum {
		/// <summary>
		/// Upserts are keyed on id alone.
		/// </summary>
		public static readonly string[] RequiredUpsertFields = new string[] { "id" };

		/// <summary>
		/// This is the key named in RequiredUpsertFields. Note that data below is get-only through
		/// this interface, unlike sig.
		/// </summary>
		[JsonProperty]
		string id { get; set; }

		/// <summary>
		/// The config's data; sent with its signature in <see cref="sig"/>.
		/// </summary>
		[JsonProperty]
		object data { get; }

		/// <summary>
		/// The base64 signature of <see cref="data"/>.
		/// </summary>
		[JsonProperty]
		string sig { get; set; }
	}

	/// <summary>
	/// A game configuration entry whose info is untyped.
	/// </summary>
	[JsonObject(MemberSerialization.OptOut)]
	public interface IConfig : IConfig<object> {
	}
}
