/*
 * Two plain holders for a snapshot description: SnapshotInfoData wraps a single SnapshotInfo,
 * which carries a SHA-256 value and a presigned URL as strings. Neither class validates or derives
 * anything. A null wrapped value, a wrongly sized hash string or an empty URL are all stored as
 * given.
 */
using Newtonsoft.Json;
using Il2CppDummyDll;

namespace TalreZa.Models
{
	[Token(Token = "0x20000CC")]
	public class SnapshotInfoData
	{
		/// <summary>
		/// Null until assigned, so code that reads Sha256 or PresignedUrl through the wrapper must
		/// check this first.
		/// </summary>
		[Token(Token = "0x40002AC")]
		[FieldOffset(Offset = "0x10")]
		private SnapshotInfo _snapshotInfo;

		[Token(Token = "0x17000122")]
		public SnapshotInfo SnapshotInfo
		{
			[Token(Token = "0x60003FB")]
			[Address(RVA = "0x82BC60", Offset = "0x82B060", VA = "0x18082BC60")]
			get
			{
				return _snapshotInfo;
			}
			[Token(Token = "0x60003FC")]
			[Address(RVA = "0x823050", Offset = "0x822450", VA = "0x180823050")]
			set
			{
				_snapshotInfo = value;
			}
		}
	}

	[Token(Token = "0x20000CD")]
	public class SnapshotInfo
	{
		[Token(Token = "0x40002AD")]
		[FieldOffset(Offset = "0x10")]
		private string _sha256;

		/// <summary>
		/// Kept as an opaque string; nothing here parses it or checks its format.
		/// </summary>
		[Token(Token = "0x40002AE")]
		[FieldOffset(Offset = "0x18")]
		private string _presignedUrl;

		[Token(Token = "0x17000123")]
		public string Sha256
		{
			[Token(Token = "0x60003FE")]
			[Address(RVA = "0x82BC60", Offset = "0x82B060", VA = "0x18082BC60")]
			get
			{
				return _sha256;
			}
			[Token(Token = "0x60003FF")]
			[Address(RVA = "0x823050", Offset = "0x822450", VA = "0x180823050")]
			set
			{
				_sha256 = value;
			}
		}

		[Token(Token = "0x17000124")]
		public string PresignedUrl
		{
			[Token(Token = "0x6000400")]
			[Address(RVA = "0x82BD10", Offset = "0x82B110", VA = "0x18082BD10")]
			get
			{
				return _presignedUrl;
			}
			[Token(Token = "0x6000401")]
			[Address(RVA = "0x8B1740", Offset = "0x8B0B40", VA = "0x1808B1740")]
			set
			{
				_presignedUrl = value;
			}
		}
	}
}
