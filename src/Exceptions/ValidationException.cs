using System;
using System.Collections.Generic;
using TalreZa.Models;

namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that a request that was sent to the API failed validation and did not get
    /// processed.
    /// </summary>
    public class ValidationException : TalreZaException
    {
        private readonly string[] _errors;

        private static string ProcessErrorMessages(string message, ICollection<string> errors)
        {
            // Null or empty errors leave the message as it is; otherwise the message reads
            // "message: a; b".
            return errors == null || errors.Count == 0 ? message : $"{message}: {string.Join("; ", errors)}";
        }

        /// <summary>
        /// Any validation errors that were returned to us by the API.
        /// </summary>
        public string[] Errors => _errors;

        public ValidationException(string message, ICollection<string> errors) 
            : base(ProcessErrorMessages(message, errors))
        {
            // Copied into a new array, so later changes to the caller's collection do not show.
            // Null becomes an empty array, never null.
            _errors = errors == null ? new string[0] : new List<string>(errors).ToArray();
        }
    }
}
