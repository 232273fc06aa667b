using System;

namespace TalreZa.Exceptions
{
    /// <summary>
    /// Exception indicating that an online-only API method was attempted while the SDK is in offline mode.
    /// </summary>
    public class OfflineApiException : TalreZaException
    {
        public OfflineApiException(object method, string endpoint, bool wentOfflineDuringRequest) : base() { }

        private static string GetErrorMessage(object method, string endpoint, bool wentOfflineDuringRequest)
        {
            return null;
        }
    }
}
