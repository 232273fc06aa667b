using System;

namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that an online-only API method was attempted while the SDK is in offline mode.
    /// </summary>
    public class OfflineApiException : TalreZaException
    {
        /// <summary>
        /// The method can be any object; only its text appears in the message.
        /// </summary>
        public OfflineApiException(object method, string endpoint, bool wentOfflineDuringRequest) : base(GetErrorMessage(method, endpoint, wentOfflineDuringRequest)) { }

        private static string GetErrorMessage(object method, string endpoint, bool wentOfflineDuringRequest)
        {
            // The flag picks the wording: cancelled during the request, or refused before sending
            // because the SDK is offline.
            return wentOfflineDuringRequest
                ? $"{method} {endpoint} was cancelled because the SDK went offline during the request."
                : $"{method} {endpoint} is an online-only API and the SDK is in offline mode.";
        }
    }
}
