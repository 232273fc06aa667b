/*
 * Holds a sequence of LogEvent entries and a raw JToken. A log can be built empty, from existing
 * ILogEvent items, or from one message. ToLogEvents returns the stored sequence itself, not a
 * copy.
 */
using System.Collections.Generic;
using System.Linq;
using Il2CppDummyDll;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TalreZa.Models;

[Token(Token = "0x200007F")]
public class GameplayLog : IGameplayLog, IResultDatum
{
	[Token(Token = "0x17000057")]
	[field: Token(Token = "0x4000236")]
	[field: FieldOffset(Offset = "0x10")]
	public IEnumerable<LogEvent> events
	{
		[Token(Token = "0x6000240")]
		[Address(RVA = "0x82BC60", Offset = "0x82B060", VA = "0x18082BC60", Slot = "4")]
		get;
		[Token(Token = "0x6000241")]
		[Address(RVA = "0x823050", Offset = "0x822450", VA = "0x180823050", Slot = "5")]
		set;
	}

	[Token(Token = "0x17000058")]
	[field: Token(Token = "0x4000237")]
	[field: FieldOffset(Offset = "0x18")]
	public JToken originalJson
	{
		[Token(Token = "0x6000242")]
		[Address(RVA = "0x82BD10", Offset = "0x82B110", VA = "0x18082BD10", Slot = "6")]
		get;
		[Token(Token = "0x6000243")]
		[Address(RVA = "0x8B1740", Offset = "0x8B0B40", VA = "0x1808B1740", Slot = "7")]
		set;
	}

	/// <summary>
	/// Leaves events null, so ToLogEvents returns null until events is set.
	/// </summary>
	public GameplayLog()
	{
	}

	/// <summary>
	/// Copies each message and timestamp into a new LogEvent, and ToList runs the Select at once,
	/// so later changes to the source don't show. A null source throws.
	/// </summary>
	public GameplayLog(IEnumerable<ILogEvent> events)
	{
		this.events = events.Select(e => new LogEvent(e.message) { timestamp = e.timestamp }).ToList();
	}

	/// <summary>
	/// A string argument binds here, not to the object overload. A string held in an object
	/// variable goes to the object overload and is stored JSON-quoted, so hi becomes "hi".
	/// </summary>
	public GameplayLog(string message)
	{
		events = new List<LogEvent> { new LogEvent(message) };
	}

	/// <summary>
	/// A log of one message: the object as JSON.
	/// </summary>
	public GameplayLog(object messageObject) : this(JsonConvert.SerializeObject(messageObject))
	{
	}

	public IEnumerable<LogEvent> ToLogEvents()
	{
		return events;
	}
}
