using System;

namespace TalreZa.Exceptions
{
    /// <summary>
    /// Base class of the exceptions that TalreZa throws.
    /// </summary>
    public class TalreZaException : Exception
    {
        /// <summary>
        /// Every SDK exception declared here derives from this class, so catching it catches them
        /// all.
        /// </summary>
        public TalreZaException() : base() { }

        public TalreZaException(string message) : base(message) { }
    }

    /// <summary>
    /// Exception indicating that a response's content did not match the checksum it was registered with.
    /// </summary>
    public class ChecksumMismatchException : TalreZaException
    {
        public ChecksumMismatchException(string message) : base(message) { }
    }

    /// <summary>
    /// Exception indicating that the API answered with an empty body.
    /// </summary>
    public class MissingResponseBodyException : TalreZaException
    {
        /// <summary>
        /// A separate type from DeserializationFailureException, so an empty body can be told apart
        /// from one that is unreadable.
        /// </summary>
        public MissingResponseBodyException(string message) : base(message) { }
    }

    /// <summary>
    /// Exception indicating that the API's answer could not be read as the expected data.
    /// </summary>
    public class DeserializationFailureException : TalreZaException
    {
        public DeserializationFailureException(string message) : base(message) { }
    }
}
