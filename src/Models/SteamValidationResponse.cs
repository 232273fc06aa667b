/*
 * Carries the result of a Steam validation request: a result string, the account's steam id and
 * owner steam id, two ban flags and a JToken. All members are plain get/set properties with no
 * checks. Interpreting result, or comparing steamId with ownerSteamId, is left to callers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Il2CppDummyDll;

namespace TalreZa.Models
{
	[Token(Token = "0x20000CF")]
	public class SteamValidationResponse<TInfo> : ISteamValidationResponse<TInfo>, IResultDatum
	{
		[Token(Token = "0x40002B5")]
		[FieldOffset(Offset = "0x0")]
		private string _result;

		/// <summary>
		/// Ids are stored as strings rather than numbers, so no numeric parsing or overflow can
		/// happen here.
		/// </summary>
		[Token(Token = "0x40002B6")]
		[FieldOffset(Offset = "0x0")]
		private string _steamId;

		[Token(Token = "0x40002B7")]
		[FieldOffset(Offset = "0x0")]
		private string _ownerSteamId;

		/// <summary>
		/// Both ban flags default to false, so a response whose flags were never set reads as not
		/// banned.
		/// </summary>
		[Token(Token = "0x40002B8")]
		[FieldOffset(Offset = "0x0")]
		private bool _vacBanned;

		[Token(Token = "0x40002B9")]
		[FieldOffset(Offset = "0x0")]
		private bool _publishedBanned;

		[Token(Token = "0x40002BA")]
		[FieldOffset(Offset = "0x0")]
		private JToken _originalJson;

		/// <summary>
		/// Free text; nothing here restricts it to a fixed set of values.
		/// </summary>
		[Token(Token = "0x1700012B")]
		public string result
		{
			[Token(Token = "0x6000410")]
			get
			{
				return _result;
			}
			[Token(Token = "0x6000411")]
			set
			{
				_result = value;
			}
		}

		[Token(Token = "0x1700012C")]
		public string steamId
		{
			[Token(Token = "0x6000412")]
			get
			{
				return _steamId;
			}
			[Token(Token = "0x6000413")]
			set
			{
				_steamId = value;
			}
		}

		[Token(Token = "0x1700012D")]
		public string ownerSteamId
		{
			[Token(Token = "0x6000414")]
			get
			{
				return _ownerSteamId;
			}
			[Token(Token = "0x6000415")]
			set
			{
				_ownerSteamId = value;
			}
		}

		[Token(Token = "0x1700012E")]
		public bool vacBanned
		{
			[Token(Token = "0x6000416")]
			get
			{
				return _vacBanned;
			}
			[Token(Token = "0x6000417")]
			set
			{
				_vacBanned = value;
			}
		}

		[Token(Token = "0x1700012F")]
		public bool publishedBanned
		{
			[Token(Token = "0x6000418")]
			get
			{
				return _publishedBanned;
			}
			[Token(Token = "0x6000419")]
			set
			{
				_publishedBanned = value;
			}
		}

		[Token(Token = "0x17000130")]
		public JToken originalJson
		{
			[Token(Token = "0x600041A")]
			get
			{
				return _originalJson;
			}
			[Token(Token = "0x600041B")]
			set
			{
				_originalJson = value;
			}
		}
	}
}
