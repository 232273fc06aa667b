/*
 * Reports service status as plain properties: three strings for API version, package version and
 * commit, two int status codes, and a JToken. The class only stores values. It does not interpret
 * the int codes, compare versions, or keep originalJson in step with the typed fields.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Il2CppDummyDll;

namespace TalreZa.Models
{
	[Token(Token = "0x20000CE")]
	public class Status : IStatus, IResultDatum
	{
		/// <summary>
		/// The string fields are null until assigned, and no version format is enforced.
		/// </summary>
		[Token(Token = "0x40002AF")]
		[FieldOffset(Offset = "0x10")]
		private string _apiVersion;

		[Token(Token = "0x40002B0")]
		[FieldOffset(Offset = "0x18")]
		private string _packageVersion;

		[Token(Token = "0x40002B1")]
		[FieldOffset(Offset = "0x20")]
		private string _gitCommit;

		/// <summary>
		/// This class gives the int no meaning. Zero is also its default when the setter is never
		/// called, so an unset code cannot be told apart from an explicit zero.
		/// </summary>
		[Token(Token = "0x40002B2")]
		[FieldOffset(Offset = "0x28")]
		private int _databaseStatus;

		/// <summary>
		/// Follows the same rules as databaseStatus: stored as given with a default of zero and no
		/// range check, so negative or large values pass through.
		/// </summary>
		[Token(Token = "0x40002B3")]
		[FieldOffset(Offset = "0x2C")]
		private int _snapshotS3Status;

		/// <summary>
		/// Typed as JToken, so it may hold any JSON value or null, independent of the fields above.
		/// </summary>
		[Token(Token = "0x40002B4")]
		[FieldOffset(Offset = "0x30")]
		private JToken _originalJson;

		[Token(Token = "0x17000125")]
		public string apiVersion
		{
			[Token(Token = "0x6000403")]
			[Address(RVA = "0x82BC60", Offset = "0x82B060", VA = "0x18082BC60", Slot = "4")]
			get
			{
				return _apiVersion;
			}
			[Token(Token = "0x6000404")]
			[Address(RVA = "0x823050", Offset = "0x822450", VA = "0x180823050", Slot = "5")]
			set
			{
				_apiVersion = value;
			}
		}

		[Token(Token = "0x17000126")]
		public string packageVersion
		{
			[Token(Token = "0x6000405")]
			[Address(RVA = "0x82BD10", Offset = "0x82B110", VA = "0x18082BD10", Slot = "6")]
			get
			{
				return _packageVersion;
			}
			[Token(Token = "0x6000406")]
			[Address(RVA = "0x8B1740", Offset = "0x8B0B40", VA = "0x1808B1740", Slot = "7")]
			set
			{
				_packageVersion = value;
			}
		}

		/// <summary>
		/// Held verbatim, with no length or character check.
		/// </summary>
		[Token(Token = "0x17000127")]
		public string gitCommit
		{
			[Token(Token = "0x6000407")]
			[Address(RVA = "0x826ED0", Offset = "0x8262D0", VA = "0x180826ED0", Slot = "8")]
			get
			{
				return _gitCommit;
			}
			[Token(Token = "0x6000408")]
			[Address(RVA = "0x826EE0", Offset = "0x8262E0", VA = "0x180826EE0", Slot = "9")]
			set
			{
				_gitCommit = value;
			}
		}

		[Token(Token = "0x17000128")]
		public int databaseStatus
		{
			[Token(Token = "0x6000409")]
			[Address(RVA = "0x86ECB0", Offset = "0x86E0B0", VA = "0x18086ECB0", Slot = "10")]
			get
			{
				return _databaseStatus;
			}
			[Token(Token = "0x600040A")]
			[Address(RVA = "0x9337A0", Offset = "0x932BA0", VA = "0x1809337A0", Slot = "11")]
			set
			{
				_databaseStatus = value;
			}
		}

		[Token(Token = "0x17000129")]
		public int snapshotS3Status
		{
			[Token(Token = "0x600040B")]
			[Address(RVA = "0x91F1B0", Offset = "0x91E5B0", VA = "0x18091F1B0", Slot = "12")]
			get
			{
				return _snapshotS3Status;
			}
			[Token(Token = "0x600040C")]
			[Address(RVA = "0x9337B0", Offset = "0x932BB0", VA = "0x1809337B0", Slot = "13")]
			set
			{
				_snapshotS3Status = value;
			}
		}

		[Token(Token = "0x1700012A")]
		public JToken originalJson
		{
			[Token(Token = "0x600040D")]
			[Address(RVA = "0x86DAB0", Offset = "0x86CEB0", VA = "0x18086DAB0", Slot = "14")]
			get
			{
				return _originalJson;
			}
			[Token(Token = "0x600040E")]
			[Address(RVA = "0x931F90", Offset = "0x931390", VA = "0x180931F90", Slot = "15")]
			set
			{
				_originalJson = value;
			}
		}
	}
}
