/*
 * Wraps a GatekeeperEndpoints value in a public field and keeps a raw JToken beside it.
 */
using Il2CppDummyDll;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models;

[Token(Token = "0x2000082")]
public class GatekeeperEndpointsFromId : IResultDatum
{
	/// <summary>
	/// [JsonProperty] makes Newtonsoft.Json read and write this field under the name endpoints,
	/// even under opt-in member serialization.
	/// </summary>
	[Token(Token = "0x400023F")]
	[FieldOffset(Offset = "0x10")]
	[JsonProperty]
	public GatekeeperEndpoints endpoints;

	[Token(Token = "0x17000059")]
	[field: Token(Token = "0x4000240")]
	[field: FieldOffset(Offset = "0x18")]
	public JToken originalJson
	{
		[Token(Token = "0x6000247")]
		[Address(RVA = "0x82BD10", Offset = "0x82B110", VA = "0x18082BD10", Slot = "4")]
		get;
		[Token(Token = "0x6000248")]
		[Address(RVA = "0x8B1740", Offset = "0x8B0B40", VA = "0x1808B1740", Slot = "5")]
		set;
	}
}
