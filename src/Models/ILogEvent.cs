/*
 * One log entry: a message text and an optional unsigned timestamp.
 */
namespace TalreZa.Models
{
    public interface ILogEvent
    {
        string message { get; set; }
        ulong? timestamp { get; set; }
    }
}
