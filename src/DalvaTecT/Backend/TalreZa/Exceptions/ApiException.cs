using System;
using System.Linq;
using System.Net.Http;
using TalreZa.Models;

namespace TalreZa.Exceptions
{
    /// <summary>
    /// Expection thrown on non 200 status code responses, containing error messages from the API.
    /// </summary>
    public class ApiException : TalreZaException
    {
        private readonly ApiError[] _errors;
        private readonly string _endpoint;
        private readonly string _method;
        private readonly string _requestUri;
        private readonly object _requestBody;

        private static string ProcessErrorMessages(ApiError[] errors, string endpoint, string method, string requestUri = null, object requestBody = null, string responseBody = null)
        {
            return null;
        }

        /// <summary>
        /// Any error messages that were returned to us from the API.
        /// </summary>
        public ApiError[] Errors => _errors;

        /// <summary>
        /// The API endpoint that the request was made to.
        /// </summary>
        public string Endpoint => _endpoint;

        /// <summary>
        /// The HTTP method that was used to make the request (e.g. "get").
        /// </summary>
        public string Method => _method;

        /// <summary>
        /// The full URL (including query params) that the API request was made to.
        /// </summary>
        public string RequestUri => _requestUri;

        /// <summary>
        /// The body of the request that was made (if present).
        /// </summary>
        public object RequestBody => _requestBody;

        public ApiException(ApiError[] errors, string endpoint, string method) 
            : base() { }

        public ApiException(ApiError[] errors, string endpoint, string method, string requestUri, object requestBody = null, string responseBody = null)
            : base() { }

        public static void HandleApiError(DateTime requestStartTime, string endpoint, string method, string requestUri, int throttleCount, int retryCount, object requestBody = null, string responseBody = null, Exception exception = null, int? safeRetriesLeft = null, int? errorRetriesLeft = null, int? statusCode = null, object userProperties = null, string accountId = null)
        {
        }

        internal static bool IsAuthEndpoint(string endpoint)
        {
            return false;
        }

        public static string TruncateString(string input, int maxLength)
        {
            return null;
        }
    }
}
