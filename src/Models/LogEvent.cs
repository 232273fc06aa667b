using System;
using Newtonsoft.Json;

namespace TalreZa.Models {
	/// <summary>
	/// A log event.
	/// </summary>
	public class LogEvent : ILogEvent {
		/// <summary>
		/// The UTF-8 message.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.String"/> value.</value>
		public string message { get; set; }

		/// <summary>
		/// The date this message was logged at, marked as UNIX epoch.
		/// </summary>
		/// <value>Gets or sets a <see cref="System.UInt64"/> value.</value>
		public ulong? timestamp { get; set; }

		/// <summary>
		/// Leaves message and timestamp null.
		/// </summary>
		public LogEvent() {
		}

		/// <summary>
		/// timestamp stays null here and must be set separately if it is wanted.
		/// </summary>
		public LogEvent(string message) {
			this.message = message;
		}
	}
}
