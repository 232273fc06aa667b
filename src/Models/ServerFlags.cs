/*
 * Holds one boolean flag, SaveToS3, which is set directly or copied from a ConfigServerFlagInfo.
 */
using Il2CppDummyDll;

namespace TalreZa.Models;

[Token(Token = "0x2000079")]
public class ServerFlags
{
	[Token(Token = "0x17000048")]
	[field: Token(Token = "0x4000227")]
	[field: FieldOffset(Offset = "0x10")]
	public bool SaveToS3
	{
		[Token(Token = "0x600021C")]
		[Address(RVA = "0x82BD00", Offset = "0x82B100", VA = "0x18082BD00")]
		get;
		[Token(Token = "0x600021D")]
		[Address(RVA = "0x91F1E0", Offset = "0x91E5E0", VA = "0x18091F1E0")]
		set;
	}

	public ServerFlags() { }

	/// <summary>
	/// The server flags that a flags config's info holds.
	/// </summary>
	public ServerFlags(ConfigServerFlagInfo info)
	{
		// Copies the bool, so later changes to info.Flags don't reach this instance. A null info
		// or info.Flags throws NullReferenceException.
		this.SaveToS3 = info.Flags.SaveToS3;
	}
}
