/*
 * Login-queue operations: check whether the queue is live, claim a token, then use it to poll
 * position, admission and validity.
 */
using System;
using System.Threading.Tasks;

namespace TalreZa
{
    /// <summary>
    /// Login Queue interface
    /// </summary>
    public interface ILoginQueue
    {
        Task<bool> IsLoginQueueLive();
        Task<string> ClaimSpotInLine();
        Task<Int64> GetPeopleAheadOfMe(string queueToken);
        Task<string> CanIGetInNow(string queueToken);
        Task<bool> VerifyQueueToken(string queueToken);
    }
}
