/*
 * Carries the outcome of deleting a realm invite code as a bool flag plus a JToken, both plain
 * get/set properties with no logic.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Il2CppDummyDll;

namespace TalreZa.Models
{
	[Token(Token = "0x20000C7")]
	public class RealmInviteCodeDelete : IRealmInviteCodeDelete, IResultDatum
	{
		/// <summary>
		/// Defaults to false, so an instance whose setter is never called reads as an unsuccessful
		/// delete.
		/// </summary>
		[Token(Token = "0x400029E")]
		[FieldOffset(Offset = "0x10")]
		private bool _success;

		[Token(Token = "0x400029F")]
		[FieldOffset(Offset = "0x18")]
		private JToken _originalJson;

		[Token(Token = "0x1700011A")]
		public bool success
		{
			[Token(Token = "0x60003E6")]
			[Address(RVA = "0x82BD00", Offset = "0x82B100", VA = "0x18082BD00", Slot = "4")]
			get
			{
				return _success;
			}
			[Token(Token = "0x60003E7")]
			[Address(RVA = "0x91F1E0", Offset = "0x91E5E0", VA = "0x18091F1E0", Slot = "5")]
			set
			{
				_success = value;
			}
		}

		/// <summary>
		/// Independent of success; setting one never changes the other.
		/// </summary>
		[Token(Token = "0x1700011B")]
		public JToken originalJson
		{
			[Token(Token = "0x60003E8")]
			[Address(RVA = "0x82BD10", Offset = "0x82B110", VA = "0x18082BD10", Slot = "6")]
			get
			{
				return _originalJson;
			}
			[Token(Token = "0x60003E9")]
			[Address(RVA = "0x8B1740", Offset = "0x8B0B40", VA = "0x1808B1740", Slot = "7")]
			set
			{
				_originalJson = value;
			}
		}
	}
}
