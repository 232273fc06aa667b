/*
 * Holds an error's message, type, exception and stack trace.
 */
using System;

namespace TalreZa.Models
{
    public class ApiError
    {
        public string message;
        public string type;
        public Exception exception;
        public string stackTrace;
    }
}
