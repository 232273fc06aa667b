using TalreZa.Exceptions;

namespace TalreZa.Client
{
    /// <summary>
    /// Exception indicating that a log's events are larger than a log may be.
    /// </summary>
    public class InvalidLogEventSize : TalreZaException
    {
        /// <summary>
        /// The message names no sizes, so the limit can't be read from it.
        /// </summary>
        public InvalidLogEventSize() : base("The log events exceed the maximum log size.") { }
    }
}
