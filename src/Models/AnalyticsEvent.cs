/*
 * Turns backend request and error events into property dictionaries and passes them to the
 * analytics hook; error events also go to the report callback. Each public Report method fills in
 * its event-specific keys and then calls the private Report. That method adds the event name, an
 * ISO date and the four global counters from DalvaTecBase. End-of-request and error events share
 * the url, method, timing and retry keys built by RequestProperties. Both hooks on DalvaTec are
 * invoked with ?., so when neither is set the calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;

namespace TalreZa.Models;

public class AnalyticsEvent
{
    /// <summary>
    /// Every event name has the prefix "backend:".
    /// </summary>
    public class EventNames
    {
        public const string backendError = "backend:backendError";

        public const string endRequest = "backend:endRequest";

        public const string s3UploadError = "backend:s3UploadError";

        public const string startRequest = "backend:startRequest";

        public const string steamTicketValidationError = "backend:steamTicketValidationError";
    }

    /// <summary>
    /// These are the dictionary keys used in every event's properties.
    /// </summary>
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

    /// <summary>
    /// The date is converted to UTC before formatting, so the round-trip "o" string always ends in
    /// Z. A value of Kind Unspecified is treated as local time.
    /// </summary>
    internal string DateTimeToISO(DateTime dateTime)
    {
        return dateTime.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture);
    }

    internal double GetExecutionTimeInMs(DateTime startTime)
    {
        // Both times are compared in UTC, so a local start time works. For example, a start 1.5 s
        // ago gives 1500.
        return (DateTime.UtcNow - startTime.ToUniversalTime()).TotalMilliseconds;
    }

    public void ReportEndRequest(DateTime startTime, string url, string method, int retryCount, int throttleCount, int status)
    {
        var properties = this.RequestProperties(startTime, url, method, retryCount, throttleCount);
        properties[EventProperties.Status] = status;
        // Only statuses from 200 to 299 count as success. For example, 204 gives true while 304
        // and 404 give false.
        properties[EventProperties.RequestDidSucceed] = status >= 200 && status < 300;
        // The event is dated at the request's start, not at its end.
        this.Report(EventNames.endRequest, DateTimeToISO(startTime), properties);
    }

    /// <summary>
    /// The throttleCount and retryCount parameters come in the opposite order to RequestProperties,
    /// so callers must pass them in this order.
    /// </summary>
    public void ReportError(DateTime startTime, string url, string method, string errorMessage, int throttleCount, int retryCount, [Optional] string statusCode, [Optional] string accountId)
    {
        var properties = this.RequestProperties(startTime, url, method, retryCount, throttleCount);
        properties[EventProperties.ErrorMessage] = errorMessage;
        // The status is stored as the raw string and may be null.
        properties[EventProperties.Status] = statusCode;
        properties[EventProperties.AccountId] = accountId;
        properties[EventProperties.RequestDidSucceed] = false;
        this.Report(EventNames.backendError, DateTimeToISO(startTime), properties);
        // The callback receives the status as an int only when the string parses. For example,
        // "503" becomes 503, while null or "abc" becomes null.
        DalvaTec.ReportCallback?.Invoke(url, method, throttleCount, retryCount, errorMessage, int.TryParse(statusCode, out var status) ? status : null);
    }

    public void ReportNotFoundError(string table, string id, string realmId)
    {
        // For example, table "Users" and id "42" give the message "Users item with ID 42 not
        // found."
        var errorMessage = $"{table} item with ID {id} not found.";
        this.Report(EventNames.backendError, DateTimeToISO(DateTime.UtcNow), new Dictionary<string, object>
        {
            [EventProperties.Table] = table,
            [EventProperties.Id] = id,
            [EventProperties.RealmId] = realmId,
            [EventProperties.ErrorMessage] = errorMessage,
            [EventProperties.Status] = 404,
        });
        // No request exists here, so the url and method are null and the global throttle and retry
        // counts fill those slots.
        DalvaTec.ReportCallback?.Invoke(null, null, DalvaTecBase.GlobalThrottleCount, DalvaTecBase.GlobalRetryCount, errorMessage, 404);
    }

    public void ReportS3Error(string errorMessage, string presignedUrl)
    {
        this.Report(EventNames.s3UploadError, DateTimeToISO(DateTime.UtcNow), new Dictionary<string, object>
        {
            [EventProperties.PresignedUrl] = presignedUrl,
            [EventProperties.ErrorMessage] = errorMessage,
        });
        // The upload is reported as a PUT to the presigned URL, and no status is passed.
        DalvaTec.ReportCallback?.Invoke(presignedUrl, "PUT", DalvaTecBase.GlobalThrottleCount, DalvaTecBase.GlobalRetryCount, errorMessage);
    }

    public void ReportStartRequest(DateTime startTime, string baseUrl, string buildId, string endpoint, string method, string url)
    {
        // The start event goes only to analytics; the error callback is not called.
        this.Report(EventNames.startRequest, DateTimeToISO(startTime), new Dictionary<string, object>
        {
            [EventProperties.BaseUrl] = baseUrl,
            [EventProperties.BuildId] = buildId,
            [EventProperties.Endpoint] = endpoint,
            [EventProperties.HttpMethod] = method,
            [EventProperties.RequestUrl] = url,
        });
    }

    public void ReportSteamTicketValidationError(string steamId, byte[] steamTicket, string errorMessage)
    {
        this.Report(EventNames.steamTicketValidationError, DateTimeToISO(DateTime.UtcNow), new Dictionary<string, object>
        {
            [EventProperties.SteamId] = steamId,
            [EventProperties.SteamTicket] = Convert.ToHexString(steamTicket),
            [EventProperties.ErrorMessage] = errorMessage,
        });
        DalvaTec.ReportCallback?.Invoke(null, null, DalvaTecBase.GlobalThrottleCount, DalvaTecBase.GlobalRetryCount, errorMessage);
    }

    /// <summary>
    /// The properties of a request's end or error.
    /// </summary>
    private Dictionary<string, object> RequestProperties(DateTime startTime, string url, string method, int retryCount, int throttleCount)
    {
        // A new dictionary is returned on every call, so callers can add keys without affecting
        // other events.
        return new Dictionary<string, object>
        {
            [EventProperties.RequestUrl] = url,
            [EventProperties.HttpMethod] = method,
            [EventProperties.ExecutionTimeInMs] = GetExecutionTimeInMs(startTime),
            [EventProperties.ErrorRetryCount] = retryCount,
            [EventProperties.ThrottleRetryCount] = throttleCount,
        };
    }

    /// <summary>
    /// Adds the event's name, date and the global counts to its properties and hands it to <see cref="DalvaTec.LogAnalytics"/>.
    /// </summary>
    private void Report(string eventName, string date, Dictionary<string, object> properties)
    {
        // The indexer overwrites any key of the same name that the caller already set.
        properties[EventProperties.EventName] = eventName;
        properties[EventProperties.Date] = date;
        // The counters are read at the moment of reporting, not at the request's start.
        properties[EventProperties.GlobalErrorCount] = DalvaTecBase.GlobalErrorCount;
        properties[EventProperties.GlobalRetryCount] = DalvaTecBase.GlobalRetryCount;
        properties[EventProperties.GlobalRequestCount] = DalvaTecBase.GlobalRequestCount;
        properties[EventProperties.GlobalThrottleCount] = DalvaTecBase.GlobalThrottleCount;
        DalvaTec.LogAnalytics?.Invoke(eventName, properties);
    }
}
