using System;
using System.Runtime.InteropServices;

namespace TalreZa.Models;

public class AnalyticsEvent
{
    public class EventNames
    {
        public const string backendError = "backend:backendError";

        public const string endRequest = "backend:endRequest";

        public const string s3UploadError = "backend:s3UploadError";

        public const string startRequest = "backend:startRequest";

        public const string steamTicketValidationError = "backend:steamTicketValidationError";
    }

    public class EventProperties
    {
        public const string AccountId = "accountId";

        public const string BaseUrl = "baseUrl";

        public const string BuildId = "buildId";

        public const string Date = "date";

        public const string Endpoint = "endpoint";

        public const string ErrorMessage = "errorMessage";

        public const string ErrorRetryCount = "errorRetryCount";

        public const string EventName = "eventName";

        public const string ExecutionTimeInMs = "executionTimeInMs";

        public const string GlobalErrorCount = "globalErrorCount";

        public const string GlobalRetryCount = "globalRetryCount";

        public const string GlobalRequestCount = "globalRequestCount";

        public const string GlobalThrottleCount = "globalThrottleCount";

        public const string HttpMethod = "httpMethod";

        public const string Id = "id";

        public const string PresignedUrl = "presignedUrl";

        public const string RealmId = "realmId";

        public const string RequestDidSucceed = "requestDidSucceed";

        public const string RequestUrl = "requestUrl";

        public const string Status = "status";

        public const string SteamId = "steamId";

        public const string SteamTicket = "steamTicket";

        public const string Table = "table";

        public const string ThrottleRetryCount = "throttleRetryCount";
    }

    internal string DateTimeToISO(DateTime dateTime)
    {
        return null;
    }

    internal double GetExecutionTimeInMs(DateTime startTime)
    {
        return default;
    }

    public void ReportEndRequest(DateTime startTime, string url, string method, int retryCount, int throttleCount, int status)
    {
    }

    public void ReportError(DateTime startTime, string url, string method, string errorMessage, int throttleCount, int retryCount, [Optional] string statusCode, [Optional] string accountId)
    {
    }

    public void ReportNotFoundError(string table, string id, string realmId)
    {
    }

    public void ReportS3Error(string errorMessage, string presignedUrl)
    {
    }

    public void ReportStartRequest(DateTime startTime, string baseUrl, string buildId, string endpoint, string method, string url)
    {
    }

    public void ReportSteamTicketValidationError(string steamId, byte[] steamTicket, string errorMessage)
    {
    }
}
