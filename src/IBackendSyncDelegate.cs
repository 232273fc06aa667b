/*
 * Callbacks for a backend sync: progress and per-conflict success reports, conflict lists to
 * resolve, and async notices of completion, failure codes or conflicts for the backend.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TalreZa
{
    public interface IBackendSyncDelegate
    {
        void ResolveConflicts<T>(List<ConflictInfo<T>> conflicts);
            
        void ReportProgress(float progress, string message);
            
        void ReportSuccess<T>(string message, ConflictInfo<T> conflict);

        Task OnCompletion(IOfflineCapableBackend backend);

        Task OnSyncFailure(IOfflineCapableBackend backend, int code);

        Task OnConflict(IOfflineCapableBackend backend, List<ConflictInfo<object>> conflicts);
    }
}
