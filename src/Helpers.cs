using System;
using TalreZa.Exceptions;
using TalreZa.Models;

namespace TalreZa
{
    public static class Helpers
    {
        /// <summary>
        /// The exception for a failed request: a 404 is a <see cref="NotFoundException"/>, anything else an <see cref="ApiException"/>.
        /// </summary>
        public static Exception CreateError(string code, string message, int statusCode)
        {
            if (statusCode == 404) return new NotFoundException($"{code}: {message}");
            return new ApiException(new[] { new ApiError { type = code, message = message } }, null, null);
        }
    }
}
