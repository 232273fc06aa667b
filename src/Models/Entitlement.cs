/*
 * Holds one record with an account id, platform id, type and activated flag, and times kept both
 * as strings and as double epoch numbers. It also holds a TInfo payload and a raw JToken. Unlike
 * the other TInfo models here, it does not extend ModelBase<TInfo> and declares info itself.
 */
using Il2CppDummyDll;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models;

[Token(Token = "0x200007A")]
public class Entitlement<TInfo> : IEntitlement<TInfo>, IResultDatum
{
	public string id { get; set; }

	[Token(Token = "0x17000049")]
	[field: Token(Token = "0x4000228")]
	[field: FieldOffset(Offset = "0x0")]
	public string accountId
	{
		[Token(Token = "0x600021F")]
		get;
		[Token(Token = "0x6000220")]
		set;
	}

	[Token(Token = "0x1700004A")]
	[field: Token(Token = "0x4000229")]
	[field: FieldOffset(Offset = "0x0")]
	public string createdAt
	{
		[Token(Token = "0x6000221")]
		get;
		[Token(Token = "0x6000222")]
		set;
	}

	/// <summary>
	/// The epoch numbers are stored separately from createdAt and updatedAt. Nothing keeps each
	/// pair in step, so setting one leaves the other unchanged.
	/// </summary>
	[Token(Token = "0x1700004B")]
	[field: Token(Token = "0x400022A")]
	[field: FieldOffset(Offset = "0x0")]
	public double createdAtEpoch
	{
		[Token(Token = "0x6000223")]
		get;
		[Token(Token = "0x6000224")]
		set;
	}

	[Token(Token = "0x1700004C")]
	[field: Token(Token = "0x400022B")]
	[field: FieldOffset(Offset = "0x0")]
	public double updatedAtEpoch
	{
		[Token(Token = "0x6000225")]
		get;
		[Token(Token = "0x6000226")]
		set;
	}

	[Token(Token = "0x1700004D")]
	[field: Token(Token = "0x400022C")]
	[field: FieldOffset(Offset = "0x0")]
	public string platformId
	{
		[Token(Token = "0x6000227")]
		get;
		[Token(Token = "0x6000228")]
		set;
	}

	[Token(Token = "0x1700004E")]
	[field: Token(Token = "0x400022D")]
	[field: FieldOffset(Offset = "0x0")]
	public string type
	{
		[Token(Token = "0x6000229")]
		get;
		[Token(Token = "0x600022A")]
		set;
	}

	/// <summary>
	/// A fresh object reads as false here.
	/// </summary>
	public bool activated { get; set; }

	public string updatedAt { get; set; }

	/// <summary>
	/// Starts as default(TInfo): null for reference types and zero for value types.
	/// </summary>
	public TInfo info { get; set; }

	[Token(Token = "0x1700004F")]
	[field: Token(Token = "0x400022E")]
	[field: FieldOffset(Offset = "0x0")]
	public JToken originalJson
	{
		[Token(Token = "0x600022B")]
		get;
		[Token(Token = "0x600022C")]
		set;
	}
}
