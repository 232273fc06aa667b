using System.Diagnostics;
using Newtonsoft.Json;

namespace TalreZa
{
    /// <summary>
    /// The SDK's log lines, written to <see cref="Trace"/>: a game sees them through its trace listeners.
    /// </summary>
    public class Logs
    {
        public enum LogLevel
        {
            Info,
            Error
        }

        /// <summary>
        /// Logs <paramref name="message"/> with its <paramref name="data"/>, from <paramref name="source"/>.
        /// </summary>
        public void Log(LogLevel level, string message, object data, string source)
        {
            // data is serialized with Json.NET's default settings, not the SDK's. The trace
            // category reads "{level} {source}", e.g. "Error Login".
            Trace.WriteLine($"{message} {JsonConvert.SerializeObject(data)}", $"{level} {source}");
        }

        /// <summary>
        /// Logs <paramref name="message"/> of <paramref name="sdk"/>.
        /// </summary>
        public static void LogStatic(DalvaTecBase sdk, BackendSDKLogLevel level, string message)
        {
            // The level's name becomes the trace category, and the message is written unchanged.
            Trace.WriteLine(message, level.ToString());
        }
    }
}
