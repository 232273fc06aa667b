/*
 * Holds an id, an untyped data payload and a sig string on top of ModelBase<TInfo>.
 */
using Il2CppDummyDll;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models;

[Token(Token = "0x2000076")]
public class Config<TInfo> : ModelBase<TInfo>, IConfig<TInfo>, IModelBase<TInfo>, IResultDatum
{
	[Token(Token = "0x17000046")]
	[field: Token(Token = "0x4000225")]
	[field: FieldOffset(Offset = "0x0")]
	public string id
	{
		[Token(Token = "0x6000215")]
		get;
		[Token(Token = "0x6000216")]
		set;
	}

	public object data { get; set; }

	public string sig { get; set; }

	[Token(Token = "0x6000217")]
	public Config() { }

	/// <summary>
	/// Stores data as given, with null allowed. id and sig stay null until set.
	/// </summary>
	public Config(object data)
	{
		this.data = data;
	}
}
