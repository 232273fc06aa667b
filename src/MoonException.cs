using TalreZa.Exceptions;

namespace TalreZa
{
    /// <summary>
    /// Exception thrown by the offline backend, with the status code it stands for.
    /// </summary>
    public class MoonException : TalreZaException
    {
        private readonly int _status;

        /// <summary>
        /// The status code this error stands for (0 when none).
        /// </summary>
        public int Status => _status;

        /// <summary>
        /// status defaults to 0, which means no status code; it is read back as Status.
        /// </summary>
        public MoonException(string message, int status = 0) : base(message)
        {
            _status = status;
        }
    }
}
