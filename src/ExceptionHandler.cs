using System;
using System.Runtime.ExceptionServices;
using TalreZa.Exceptions;
using TalreZa.Responses;

namespace TalreZa
{
    /// <summary>
    /// Throws the refusals and failures of the SDK's methods to their caller.
    /// </summary>
    public static class ExceptionHandler
    {
        /// <summary>
        /// Throws a <see cref="ValidationException"/> naming <paramref name="status"/>.
        /// </summary>
        public static void Throw(string source, AuthRequestStatus status)
        {
            // The status becomes the only error string, so the message reads "{source} refused the
            // request: {status}".
            throw new ValidationException($"{source} refused the request", new[] { status.ToString() });
        }

        /// <summary>
        /// Throws <paramref name="exception"/> again, as it was thrown.
        /// </summary>
        public static void Throw(string source, Exception exception)
        {
            // Capture keeps the original stack trace, which throwing the same object again would
            // reset to this frame.
            ExceptionDispatchInfo.Capture(exception).Throw();
        }
    }
}
