/*
 * Callback shape for reporting a named analytics event with a map of metric values.
 */
using System.Collections.Generic;

namespace TalreZa
{
    public delegate void LogAnalyticsDelegate(string eventName, Dictionary<string, object> metrics);
}
