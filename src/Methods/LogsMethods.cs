using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using TalreZa.Client;
using TalreZa.Models;
using TalreZa.Responses;
using Newtonsoft.Json;

namespace TalreZa.Methods
{
    public class LogsMethods : MethodsBase
    {
        public LogsMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// Cap on one log's summed message lengths, counted in UTF-16 chars rather than bytes.
        /// 131072 = 128 × 1024.
        /// </summary>
        public const int maxSingleLogSize = 131072; // 128 KB
        /// <summary>
        /// Per-request cap in UTF-8 bytes, used only to split a log into batches. 204800 = 200 ×
        /// 1024.
        /// </summary>
        private const int maxLogEventsSize = 204800; // 200 KB

        /// <summary>
        /// Create gameplay log in the specified title
        /// </summary>
        public async Task<IGameplayLog> CreateGameplayLogs(IGameplayLog gameplayLog)
        {
            // The check runs before any request, so an oversized log sends nothing at all.
            CheckLogSize(gameplayLog);

            return await BatchAndSendLogEvents(BackendEndpoints.CreateGameplayLogsEndpoint, gameplayLog);
        }

        public async Task<IGameplayLog> CreateGameplayLogs(IEnumerable<ILogEvent> events)
        {
            return await CreateGameplayLogs(new GameplayLog(events));
        }

        public async Task<IGameplayLog> CreateGameplayLogs(IEnumerable<string> messages)
        {
            return await CreateGameplayLogs(messages.Select(m => new LogEvent(m)));
        }

        public async Task<IGameplayLog> CreateGameplayLogs(IEnumerable<object> messageObjects)
        {
            // Each object becomes one event whose message is its JSON text.
            return await CreateGameplayLogs(messageObjects.Select(m => JsonConvert.SerializeObject(m)));
        }


        public async Task<IGameplayLog> CreateGameplayLogs(string message)
        {
            return await CreateGameplayLogs(new GameplayLog(message));
        }

        public async Task<IGameplayLog> CreateGameplayLogs(object messageObject)
        {
            return await CreateGameplayLogs(new GameplayLog(messageObject));
        }

        /// <summary>
        /// Get the logs from the specified title.
        /// </summary>
        public async Task<IGameplayLog> GetGameplayLogs()
        {
            var resps = await this.GetLogs(BackendEndpoints.GetGameplayLogs);
            // Only the first returned log; null when the backend returns none.
            return resps.FirstOrDefault();
        }

        /// <summary>
        /// Check total log size and throw InvalidLogEventSize if too big.
        /// </summary>
        private void CheckLogSize(IGameplayLog gameplayLog)
        {
            var totalSize = 0;
            foreach (var logEvent in gameplayLog.ToLogEvents())
            {
                // Null messages count as zero length.
                totalSize += logEvent.message?.Length ?? 0;
            }

            if (totalSize > maxSingleLogSize)
            {
                throw new InvalidLogEventSize();
            }
        }

        /// <summary>
        /// Take a log and split the events up to fit within the appropriate limits.
        /// Send up the events, and recombine the results to return.
        /// </summary>
        private async Task<GameplayLog> BatchAndSendLogEvents(string endpoint, IGameplayLog gameplayLog)
        {
            // This will eventually collect the returned LogEvents
            var events = new List<LogEvent>();

            var logEvents = gameplayLog.ToLogEvents();

            // While there are still LogEvents to process
            using (var logEventEn = logEvents.GetEnumerator())
            {
                // A log with no events never enters the loop and makes no request.
                var hasCurrent = logEventEn.MoveNext();
                while (hasCurrent)
                {
                    var eventsBatch = new List<LogEvent>();

                    var totalSize = 0L;

                    // Collect up LogEvents until the total size exceeds 200 KB
                    while (totalSize < maxLogEventsSize)
                    {
                        // Current is read before the size test. A message that overflows the batch
                        // stays current and opens the next batch.
                        var current = logEventEn.Current;

                        // Null or empty messages are skipped and never sent.
                        if (string.IsNullOrEmpty(current.message))
                        {
                            hasCurrent = logEventEn.MoveNext();
                            if (!hasCurrent)
                            {
                                break;
                            }
                            continue;
                        }

                        totalSize += Encoding.UTF8.GetByteCount(current.message);

                        // The Count test lets a single message over 200 KB go alone in its own
                        // batch. Example: messages of 120, 100 and 50 KB give the batches [120]
                        // and [100, 50].
                        if (totalSize > maxLogEventsSize && eventsBatch.Count > 0)
                        {
                            break;
                        }

                        eventsBatch.Add(current);

                        hasCurrent = logEventEn.MoveNext();
                        if (!hasCurrent)
                        {
                            break;
                        }
                    }

                    // Process the LogEvents that have been collected, and collect the returns
                    var logRecord = await this.PostLogs(endpoint, eventsBatch);
                    // Union drops events equal to ones already collected. Order of first
                    // appearance is kept.
                    events = events.Union(logRecord).ToList();
                }
            }

            // Return a combined log record
            return new GameplayLog(events);
        }

        /// <summary>
        /// Process the LogEvents in one batch
        /// </summary>
        private async Task<IEnumerable<LogEvent>> PostLogs(string endpoint, IEnumerable<LogEvent> events)
        {
            var content = backendApi.ToHttpPostData(events);
            var logs = await backendApi.Post<GameplayLog[]>(endpoint, content);

            var result = new List<LogEvent>();
            foreach (var log in logs)
            {
                // Each returned log is flattened into its events.
                result.AddRange(log.ToLogEvents());
            }
            return result;
        }
    }
}
