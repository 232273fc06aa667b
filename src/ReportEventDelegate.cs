/*
 * Callback reporting a request's URL, method, throttle and retry counts, and an optional error
 * message and status.
 */
namespace TalreZa
{
    public delegate void ReportEventDelegate(string url, string method, int throttleCount, int retryCount, string errorMessage = null, int? status = null);
}
