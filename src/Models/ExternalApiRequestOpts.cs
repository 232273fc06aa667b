/*
 * Bundles options for one HTTP request: an HttpMethod, a header dictionary, an untyped body and
 * the isS3Upload flag. The class only stores these values and sends nothing.
 */
using Il2CppDummyDll;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;

namespace TalreZa.Models;

[Token(Token = "0x200007E")]
public class ExternalApiRequestOpts
{
	[Token(Token = "0x17000053")]
	[field: Token(Token = "0x4000232")]
	[field: FieldOffset(Offset = "0x10")]
	public HttpMethod method
	{
		[Token(Token = "0x6000237")]
		[Address(RVA = "0x82BC60", Offset = "0x82B060", VA = "0x18082BC60")]
		get;
		[Token(Token = "0x6000238")]
		[Address(RVA = "0x823050", Offset = "0x822450", VA = "0x180823050")]
		set;
	}

	/// <summary>
	/// A Dictionary&lt;string,string&gt; allows one value per header name. It starts null, so a
	/// caller must assign a dictionary before adding headers.
	/// </summary>
	[Token(Token = "0x17000054")]
	[field: Token(Token = "0x4000233")]
	[field: FieldOffset(Offset = "0x18")]
	public Dictionary<string, string> headers
	{
		[Token(Token = "0x6000239")]
		[Address(RVA = "0x82BD10", Offset = "0x82B110", VA = "0x18082BD10")]
		get;
		[Token(Token = "0x600023A")]
		[Address(RVA = "0x8B1740", Offset = "0x8B0B40", VA = "0x1808B1740")]
		set;
	}

	/// <summary>
	/// Typed object, so any value fits, and nothing here encodes it.
	/// </summary>
	[Token(Token = "0x17000055")]
	[field: Token(Token = "0x4000234")]
	[field: FieldOffset(Offset = "0x20")]
	public object requestBody
	{
		[Token(Token = "0x600023B")]
		[Address(RVA = "0x826ED0", Offset = "0x8262D0", VA = "0x180826ED0")]
		get;
		[Token(Token = "0x600023C")]
		[Address(RVA = "0x826EE0", Offset = "0x8262E0", VA = "0x180826EE0")]
		set;
	}

	/// <summary>
	/// Starts false. No logic in this class reads the flag.
	/// </summary>
	[Token(Token = "0x17000056")]
	[field: Token(Token = "0x4000235")]
	[field: FieldOffset(Offset = "0x28")]
	public bool isS3Upload
	{
		[Token(Token = "0x600023D")]
		[Address(RVA = "0x36DB100", Offset = "0x36DA500", VA = "0x1836DB100")]
		get;
		[Token(Token = "0x600023E")]
		[Address(RVA = "0x3A29EB0", Offset = "0x3A292B0", VA = "0x183A29EB0")]
		set;
	}
}
