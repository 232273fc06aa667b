using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalreZa
{
    /// <summary>
    /// Hands the SDK's network events on to the game.
    /// </summary>
    public static class NetworkEventsView
    {
        /// <summary>
        /// Hands each event (its name and its properties) on to <see cref="DalvaTec.SetUserProperties"/> when set.
        /// </summary>
        public static Task InvokeEventsAsync(Dictionary<string, object> events)
        {
            foreach (var pair in events)
            {
                // A value that is not a Dictionary<string, object> is passed on as null, and with
                // no handler set every event is dropped.
                DalvaTec.SetUserProperties?.Invoke(pair.Key, pair.Value as Dictionary<string, object>);
            }
            return Task.CompletedTask;
        }
    }
}
