/*
 * Wraps one ServerFlags object under Flags, which the ServerFlags constructor reads; that
 * constructor throws if Flags is null.
 */
using Il2CppDummyDll;

namespace TalreZa.Models;

[Token(Token = "0x2000078")]
public class ConfigServerFlagInfo
{
	[Token(Token = "0x17000047")]
	[field: Token(Token = "0x4000226")]
	[field: FieldOffset(Offset = "0x10")]
	public ServerFlags Flags
	{
		[Token(Token = "0x6000219")]
		[Address(RVA = "0x82BC60", Offset = "0x82B060", VA = "0x18082BC60")]
		get;
		[Token(Token = "0x600021A")]
		[Address(RVA = "0x823050", Offset = "0x822450", VA = "0x180823050")]
		set;
	}
}
