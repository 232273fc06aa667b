/*
 * Describes a session on top of ModelBase<TInfo>: realm, app and server ids, an expiry kept both
 * as a string and as an optional epoch number, an expired flag, and auto-properties for id, scope
 * and lifetime. The copy constructor passes the source and the new instance to Session.Populate.
 * The expires property turns the expiresAt string into a local DateTime each time it is read.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Il2CppDummyDll;

namespace TalreZa.Models
{
	[Token(Token = "0x20000C8")]
	public class Session<TInfo> : ModelBase<TInfo>, ISession<TInfo>, IModelBase<TInfo>, IResultDatum
	{
		[Token(Token = "0x40002A0")]
		[FieldOffset(Offset = "0x0")]
		private string _realmId;

		[Token(Token = "0x40002A1")]
		[FieldOffset(Offset = "0x0")]
		private string _appId;

		[Token(Token = "0x40002A2")]
		[FieldOffset(Offset = "0x0")]
		private string _serverId;

		/// <summary>
		/// Raw expiry text, which expires parses on every read; nothing here keeps this string in
		/// step with expiresAtEpoch, so the two can disagree.
		/// </summary>
		[Token(Token = "0x40002A3")]
		[FieldOffset(Offset = "0x0")]
		private string _expiresAt;

		[Token(Token = "0x40002A4")]
		[FieldOffset(Offset = "0x0")]
		private double? _expiresAtEpoch;

		/// <summary>
		/// A stored flag only; it is not computed from expiresAt or expiresAtEpoch, so it can be
		/// false for a session whose expiry has passed.
		/// </summary>
		[Token(Token = "0x40002A5")]
		[FieldOffset(Offset = "0x0")]
		private bool _expired;

		[Token(Token = "0x1700011C")]
		public string realmId
		{
			[Token(Token = "0x60003EB")]
			get
			{
				return _realmId;
			}
			[Token(Token = "0x60003EC")]
			set
			{
				_realmId = value;
			}
		}

		[Token(Token = "0x1700011D")]
		public string appId
		{
			[Token(Token = "0x60003ED")]
			get
			{
				return _appId;
			}
			[Token(Token = "0x60003EE")]
			set
			{
				_appId = value;
			}
		}

		[Token(Token = "0x1700011E")]
		public string serverId
		{
			[Token(Token = "0x60003EF")]
			get
			{
				return _serverId;
			}
			[Token(Token = "0x60003F0")]
			set
			{
				_serverId = value;
			}
		}

		[Token(Token = "0x1700011F")]
		public string expiresAt
		{
			[Token(Token = "0x60003F1")]
			get
			{
				return _expiresAt;
			}
			[Token(Token = "0x60003F2")]
			set
			{
				_expiresAt = value;
			}
		}

		[Token(Token = "0x17000120")]
		public double? expiresAtEpoch
		{
			[Token(Token = "0x60003F3")]
			get
			{
				return _expiresAtEpoch;
			}
			[Token(Token = "0x60003F4")]
			set
			{
				_expiresAtEpoch = value;
			}
		}

		[Token(Token = "0x17000121")]
		public bool expired
		{
			[Token(Token = "0x60003F5")]
			get
			{
				return _expired;
			}
			[Token(Token = "0x60003F6")]
			set
			{
				_expired = value;
			}
		}

		/// <summary>
		/// Leaves every field at its default, so expired is false and both expiry values are null
		/// until set.
		/// </summary>
		[Token(Token = "0x60003F7")]
		public Session()
		{
		}

		/// <summary>
		/// A copy of <paramref name="session"/>.
		/// </summary>
		public Session(ISession<TInfo> session)
		{
			Session.Populate(session, this);
		}

		public string id { get; set; }

		public SessionScope applyTo { get; set; }

		/// <summary>
		/// Nullable, so a missing lifetime stays null rather than reading as zero.
		/// </summary>
		public int? expiresIn { get; set; }

		/// <summary>
		/// When this session expires, in local time (<see cref="DateTime.MinValue"/> when it has no expiry).
		/// </summary>
		[JsonIgnore]
		public DateTime expires => expiresAt == null ? DateTime.MinValue : DateTimeOffset.Parse(expiresAt, CultureInfo.InvariantCulture).LocalDateTime;
	}
}
