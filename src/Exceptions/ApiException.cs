/*
 * Turns failed API responses into exceptions. HandleApiError collects error entries from the
 * response JSON, or from a caught exception, or from the raw body. It reports the failure to
 * analytics and then throws an exception chosen by HTTP status. An ApiException's message is built
 * once, in its constructor, by ProcessErrorMessages. That message includes the request URI and the
 * request and response bodies, each cut to 1000 characters.
 */
using System;
using System.Linq;
using System.Net.Http;
using TalreZa.Models;
using Newtonsoft.Json;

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
        private string _requestUri;
        private object _requestBody;

        private static string ProcessErrorMessages(ApiError[] errors, string endpoint, string method, string requestUri = null, object requestBody = null, string responseBody = null)
        {
            // An entry with an empty type shows only its message; otherwise it shows "type:
            // message". For example, "GET items failed: Invalid: bad id".
            var messages = (errors ?? new ApiError[0]).Select(e => string.IsNullOrEmpty(e.type) ? e.message : $"{e.type}: {e.message}");
            var message = $"{method} {endpoint} failed: {string.Join("; ", messages)}";
            if (requestUri != null) message += $"\nRequest: {requestUri}";
            // A string body is used as it is, and any other object is serialized to JSON before it
            // is truncated.
            if (requestBody != null) message += $"\nRequest body: {TruncateString(requestBody as string ?? JsonConvert.SerializeObject(requestBody), 1000)}";
            if (responseBody != null) message += $"\nResponse body: {TruncateString(responseBody, 1000)}";
            return message;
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

        /// <summary>
        /// This form leaves RequestUri and RequestBody null and keeps them out of the message.
        /// </summary>
        public ApiException(ApiError[] errors, string endpoint, string method) 
            : base(ProcessErrorMessages(errors, endpoint, method))
        {
            _errors = errors;
            _endpoint = endpoint;
            _method = method;
        }

        public ApiException(ApiError[] errors, string endpoint, string method, string requestUri, object requestBody = null, string responseBody = null)
            : base(ProcessErrorMessages(errors, endpoint, method, requestUri, requestBody, responseBody))
        {
            _errors = errors;
            _endpoint = endpoint;
            _method = method;
            _requestUri = requestUri;
            _requestBody = requestBody;
        }

        /// <summary>
        /// Changes only the property: Message was fixed when the base constructor ran.
        /// </summary>
        public void SetRequestUri(string requestUri) => _requestUri = requestUri;

        public void SetRequestBody(object requestBody) => _requestBody = requestBody;

        public static void HandleApiError(DateTime requestStartTime, string endpoint, string method, string requestUri, int throttleCount, int retryCount, object requestBody = null, string responseBody = null, Exception exception = null, int? safeRetriesLeft = null, int? errorRetriesLeft = null, int? statusCode = null, object userProperties = null, string accountId = null)
        {
            ApiError[] errors = ReadErrors(responseBody);
            // A caught exception replaces any errors parsed from the body and keeps its type name
            // and stack trace.
            if (exception != null)
            {
                errors = new[] { new ApiError { message = exception.Message, type = exception.GetType().Name, exception = exception, stackTrace = exception.StackTrace } };
            }
            // Runs only when neither the body nor an exception gave errors. The type is the status
            // code, and with no body the message reads "no response".
            errors ??= new[] { new ApiError { message = TruncateString(responseBody, 1000) ?? "no response", type = statusCode?.ToString() } };
            var message = string.Join("; ", errors.Select(e => e.message));

            // The failure is reported for every status before any exception is thrown.
            new AnalyticsEvent().ReportError(requestStartTime, requestUri, method, message, throttleCount, retryCount, statusCode?.ToString(), accountId);

            switch (statusCode)
            {
                case 404: throw new NotFoundException(message);
                case 401:
                case 403: throw new PermissionException(message);
                case 429: throw new TooManyRequestsException(message);
                case 503: throw new ServiceUnavailableException(message);
                // A 504 message carries only the request URI, not the collected error text.
                case 504: throw new GatewayTimeoutException(requestUri);
                // Any other status, or no status at all, gives the full ApiException with the
                // errors and bodies.
                default: throw new ApiException(errors, endpoint, method, requestUri, requestBody, responseBody);
            }
        }

        /// <summary>
        /// The errors that a response body lists, or null when it lists none or can't be read.
        /// </summary>
        internal static ApiError[] ReadErrors(string responseBody)
        {
            try
            {
                // Unreadable JSON throws JsonException, which is turned into null, so the caller
                // falls back to its own error entries.
                return JsonConvert.DeserializeAnonymousType(responseBody ?? "", new { errors = new ApiError[0] })?.errors;
            }
            catch (JsonException)
            {
                return null;
            }
        }

        internal static bool IsAuthEndpoint(string endpoint)
        {
            // Leading slashes are trimmed and case is ignored, so "/Auth/login" matches.
            return endpoint != null && endpoint.TrimStart('/').StartsWith("auth", StringComparison.OrdinalIgnoreCase);
        }

        public static string TruncateString(string input, int maxLength)
        {
            if (input == null || input.Length <= maxLength) return input;
            // A 1500-character input becomes its first 1000 characters plus "...", 1003 in all.
            return input.Substring(0, maxLength) + "...";
        }
    }
}
