/*
 * Adds three string fields, id, realmId and chunk, to ModelBase<TInfo>. Nothing here checks the
 * format of any of them.
 */
using Il2CppDummyDll;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models;

[Token(Token = "0x200007C")]
public class Entity<TInfo> : ModelBase<TInfo>, IEntity<TInfo>, IModelBase<TInfo>, IResultDatum
{
	[Token(Token = "0x17000050")]
	[field: Token(Token = "0x400022F")]
	[field: FieldOffset(Offset = "0x0")]
	public string id
	{
		[Token(Token = "0x600022F")]
		get;
		[Token(Token = "0x6000230")]
		set;
	}

	[Token(Token = "0x17000051")]
	[field: Token(Token = "0x4000230")]
	[field: FieldOffset(Offset = "0x0")]
	public string realmId
	{
		[Token(Token = "0x6000231")]
		get;
		[Token(Token = "0x6000232")]
		set;
	}

	[Token(Token = "0x17000052")]
	[field: Token(Token = "0x4000231")]
	[field: FieldOffset(Offset = "0x0")]
	public string chunk
	{
		[Token(Token = "0x6000233")]
		get;
		[Token(Token = "0x6000234")]
		set;
	}

	/// <summary>
	/// Sets nothing itself, so all three strings start null.
	/// </summary>
	[Token(Token = "0x6000235")]
	public Entity() { }
}
