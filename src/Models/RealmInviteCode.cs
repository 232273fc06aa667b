/*
 * Holds one realm invite code result as plain get/set properties: the realm it belongs to, the
 * code string, its creation time as a double epoch value, and a JToken. No property checks or
 * converts its value, so null strings and any double pass through unchanged. Nothing ties
 * originalJson to the typed fields, so whoever fills the object must keep them consistent.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Il2CppDummyDll;

namespace TalreZa.Models
{
	[Token(Token = "0x20000C6")]
	public class RealmInviteCode : IRealmInviteCode, IResultDatum
	{
		[Token(Token = "0x400029A")]
		[FieldOffset(Offset = "0x10")]
		private string _realmId;

		[Token(Token = "0x400029B")]
		[FieldOffset(Offset = "0x18")]
		private string _inviteCode;

		/// <summary>
		/// Stored as a raw double with no conversion to DateTime, so the unit of the epoch value is
		/// whatever the code assigning it uses.
		/// </summary>
		[Token(Token = "0x400029C")]
		[FieldOffset(Offset = "0x20")]
		private double _createdAtEpoch;

		[Token(Token = "0x400029D")]
		[FieldOffset(Offset = "0x28")]
		private JToken _originalJson;

		[Token(Token = "0x17000116")]
		public string realmId
		{
			[Token(Token = "0x60003DD")]
			[Address(RVA = "0x82BC60", Offset = "0x82B060", VA = "0x18082BC60", Slot = "4")]
			get
			{
				return _realmId;
			}
			[Token(Token = "0x60003DE")]
			[Address(RVA = "0x823050", Offset = "0x822450", VA = "0x180823050", Slot = "5")]
			set
			{
				_realmId = value;
			}
		}

		[Token(Token = "0x17000117")]
		public string inviteCode
		{
			[Token(Token = "0x60003DF")]
			[Address(RVA = "0x82BD10", Offset = "0x82B110", VA = "0x18082BD10", Slot = "6")]
			get
			{
				return _inviteCode;
			}
			[Token(Token = "0x60003E0")]
			[Address(RVA = "0x8B1740", Offset = "0x8B0B40", VA = "0x1808B1740", Slot = "7")]
			set
			{
				_inviteCode = value;
			}
		}

		[Token(Token = "0x17000118")]
		public double createdAtEpoch
		{
			[Token(Token = "0x60003E1")]
			[Address(RVA = "0x1CBFE60", Offset = "0x1CBF260", VA = "0x181CBFE60", Slot = "8")]
			get
			{
				return _createdAtEpoch;
			}
			[Token(Token = "0x60003E2")]
			[Address(RVA = "0x1CBFE70", Offset = "0x1CBF270", VA = "0x181CBFE70", Slot = "9")]
			set
			{
				_createdAtEpoch = value;
			}
		}

		/// <summary>
		/// Typed as JToken, so it can hold any JSON value or null; setting it does not update
		/// realmId, inviteCode or createdAtEpoch.
		/// </summary>
		[Token(Token = "0x17000119")]
		public JToken originalJson
		{
			[Token(Token = "0x60003E3")]
			[Address(RVA = "0x82BDA0", Offset = "0x82B1A0", VA = "0x18082BDA0", Slot = "10")]
			get
			{
				return _originalJson;
			}
			[Token(Token = "0x60003E4")]
			[Address(RVA = "0x8BBC80", Offset = "0x8BB080", VA = "0x1808BBC80", Slot = "11")]
			set
			{
				_originalJson = value;
			}
		}
	}
}
