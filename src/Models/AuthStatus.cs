/*
 * Holds a status reply as plain settable properties: three version or build strings, two integer
 * database statuses, a stack name and a raw JToken. No property checks or derives anything, and
 * each getter returns what its setter last stored. Unset strings and the JToken read as null, and
 * the two ints read as 0. The lower camel case property names are matched to JSON keys of the same
 * names by Newtonsoft.Json's default mapping.
 */
using Il2CppDummyDll;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models;

[Token(Token = "0x2000073")]
public class AuthStatus : IAuthStatus, IResultDatum
{
	[Token(Token = "0x1700003B")]
	[field: Token(Token = "0x400021A")]
	[field: FieldOffset(Offset = "0x10")]
	public string apiVersion
	{
		[Token(Token = "0x60001FC")]
		[Address(RVA = "0x82BC60", Offset = "0x82B060", VA = "0x18082BC60", Slot = "4")]
		get;
		[Token(Token = "0x60001FD")]
		[Address(RVA = "0x823050", Offset = "0x822450", VA = "0x180823050", Slot = "5")]
		set;
	}

	[Token(Token = "0x1700003C")]
	[field: Token(Token = "0x400021B")]
	[field: FieldOffset(Offset = "0x18")]
	public string gitCommit
	{
		[Token(Token = "0x60001FE")]
		[Address(RVA = "0x82BD10", Offset = "0x82B110", VA = "0x18082BD10", Slot = "6")]
		get;
		[Token(Token = "0x60001FF")]
		[Address(RVA = "0x8B1740", Offset = "0x8B0B40", VA = "0x1808B1740", Slot = "7")]
		set;
	}

	/// <summary>
	/// An int whose values carry no meaning or range in this class; a status the reply never set
	/// reads as 0.
	/// </summary>
	[Token(Token = "0x1700003D")]
	[field: Token(Token = "0x400021C")]
	[field: FieldOffset(Offset = "0x20")]
	public int mainDatabaseStatus
	{
		[Token(Token = "0x6000200")]
		[Address(RVA = "0x86D940", Offset = "0x86CD40", VA = "0x18086D940", Slot = "8")]
		get;
		[Token(Token = "0x6000201")]
		[Address(RVA = "0x9246A0", Offset = "0x923AA0", VA = "0x1809246A0", Slot = "9")]
		set;
	}

	[Token(Token = "0x1700003E")]
	[field: Token(Token = "0x400021D")]
	[field: FieldOffset(Offset = "0x28")]
	public string packageVersion
	{
		[Token(Token = "0x6000202")]
		[Address(RVA = "0x82BDA0", Offset = "0x82B1A0", VA = "0x18082BDA0", Slot = "10")]
		get;
		[Token(Token = "0x6000203")]
		[Address(RVA = "0x8BBC80", Offset = "0x8BB080", VA = "0x1808BBC80", Slot = "11")]
		set;
	}

	/// <summary>
	/// Same kind of int as mainDatabaseStatus and set separately, so the two statuses can differ.
	/// </summary>
	[Token(Token = "0x1700003F")]
	[field: Token(Token = "0x400021E")]
	[field: FieldOffset(Offset = "0x30")]
	public int privateDatabaseStatus
	{
		[Token(Token = "0x6000204")]
		[Address(RVA = "0x1C9E640", Offset = "0x1C9DA40", VA = "0x181C9E640", Slot = "12")]
		get;
		[Token(Token = "0x6000205")]
		[Address(RVA = "0x3A38090", Offset = "0x3A37490", VA = "0x183A38090", Slot = "13")]
		set;
	}

	[Token(Token = "0x17000040")]
	[field: Token(Token = "0x400021F")]
	[field: FieldOffset(Offset = "0x38")]
	public string stackName
	{
		[Token(Token = "0x6000206")]
		[Address(RVA = "0x8B8F60", Offset = "0x8B8360", VA = "0x1808B8F60", Slot = "14")]
		get;
		[Token(Token = "0x6000207")]
		[Address(RVA = "0x8D31F0", Offset = "0x8D25F0", VA = "0x1808D31F0", Slot = "15")]
		set;
	}

	/// <summary>
	/// A JToken can hold an object, array or single value; this class neither fills nor reads it.
	/// </summary>
	[Token(Token = "0x17000041")]
	[field: Token(Token = "0x4000220")]
	[field: FieldOffset(Offset = "0x40")]
	public JToken originalJson
	{
		[Token(Token = "0x6000208")]
		[Address(RVA = "0x8B8F70", Offset = "0x8B8370", VA = "0x1808B8F70", Slot = "16")]
		get;
		[Token(Token = "0x6000209")]
		[Address(RVA = "0x928FD0", Offset = "0x9283D0", VA = "0x180928FD0", Slot = "17")]
		set;
	}
}
