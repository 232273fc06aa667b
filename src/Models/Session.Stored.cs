using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models
{
	/// <summary>
	/// A session as the data store holds it, with untyped info; turns sessions to and from that form.
	/// </summary>
	public class Session : Session<object>, ISession
	{
		/// <summary>
		/// Null members are skipped. As a result, Populate copies only the source's non-null
		/// members and keeps the target's own value wherever the source has null.
		/// </summary>
		private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			NullValueHandling = NullValueHandling.Ignore,
			ContractResolver = new ResultDatumContractResolver(typeof(Session))
		});

		public Session()
		{
		}

		/// <summary>
		/// The session to store for <paramref name="session"/>, expiring in <paramref name="expiresIn"/> seconds.
		/// </summary>
		public Session(object session, int expiresIn)
		{
			Populate(session, this);
			// Set after Populate so that it overrides any expiresIn the source carried.
			this.expiresIn = expiresIn;
		}

		/// <summary>
		/// The JSON record the data store keeps for this session.
		/// </summary>
		public JObject SerializeToData()
		{
			return JObject.FromObject(this, Serializer);
		}

		/// <summary>
		/// The stored session <paramref name="data"/> as a <typeparamref name="T"/>, or default when there is none.
		/// </summary>
		public static T DeserializeFromData<T>(Session data)
		{
			// Round trip through JSON with the same serializer, so members that are null in data
			// keep T's defaults.
			return data == null ? default : JObject.FromObject(data, Serializer).ToObject<T>(Serializer);
		}

		/// <summary>
		/// Copies the members of <paramref name="source"/> onto <paramref name="target"/>.
		/// </summary>
		internal static void Populate(object source, object target)
		{
			using (var reader = JObject.FromObject(source, Serializer).CreateReader())
			{
				Serializer.Populate(reader, target);
			}
		}
	}
}
