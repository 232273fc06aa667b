/*
 * Holds a character record with string ids, a name and a realm, two extra strings and three
 * untyped fields. TInfo is only passed on to ModelBase<TInfo> and ICharacter<TInfo>, and this
 * class uses it nowhere itself.
 */
using Il2CppDummyDll;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models;

[Token(Token = "0x2000074")]
public class Character<TInfo> : ModelBase<TInfo>, ICharacter<TInfo>, IModelBase<TInfo>, IResultDatum
{
	[Token(Token = "0x17000042")]
	[field: Token(Token = "0x4000221")]
	[field: FieldOffset(Offset = "0x0")]
	public string id
	{
		[Token(Token = "0x600020B")]
		get;
		[Token(Token = "0x600020C")]
		set;
	}

	[Token(Token = "0x17000043")]
	[field: Token(Token = "0x4000222")]
	[field: FieldOffset(Offset = "0x0")]
	public string accountId
	{
		[Token(Token = "0x600020D")]
		get;
		[Token(Token = "0x600020E")]
		set;
	}

	[Token(Token = "0x17000044")]
	[field: Token(Token = "0x4000223")]
	[field: FieldOffset(Offset = "0x0")]
	public string name
	{
		[Token(Token = "0x600020F")]
		get;
		[Token(Token = "0x6000210")]
		set;
	}

	[Token(Token = "0x17000045")]
	[field: Token(Token = "0x4000224")]
	[field: FieldOffset(Offset = "0x0")]
	public string realmId
	{
		[Token(Token = "0x6000211")]
		get;
		[Token(Token = "0x6000212")]
		set;
	}

	public string adminName { get; set; }

	public string email { get; set; }

	/// <summary>
	/// lockouts, purchases and locations are typed object. Newtonsoft.Json fills such members with
	/// JObject, JArray or primitive values, so callers must cast.
	/// </summary>
	public object lockouts { get; set; }

	public object purchases { get; set; }

	public object locations { get; set; }

	/// <summary>
	/// Sets nothing itself, so every property declared here starts null.
	/// </summary>
	[Token(Token = "0x6000213")]
	public Character() { }
}
