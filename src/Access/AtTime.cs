using System;

namespace TalreZa.Access
{
    /// <summary>
    /// The point in time to read data at; unset reads the current data.
    /// </summary>
    public class AtTime
    {
        public DateTime? time { get; set; }

        /// <summary>
        /// The query fragment that asks for the data at this time, in local time, or an empty string when unset.
        /// </summary>
        public string ToLocal()
        {
            // Escaping keeps the plus sign of the local offset, which "o" writes, from reading as
            // a space.
            return time == null ? "" : "at_time=" + Uri.EscapeDataString(time.Value.ToLocalTime().ToString("o"));
        }
    }
}
