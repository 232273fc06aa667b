using System.Collections.Generic;

namespace TalreZa
{
    public interface IBackendSyncDelegate
    {
        void ResolveConflicts<T>(List<ConflictInfo<T>> conflicts);
            
        void ReportProgress(float progress, string message);
            
        void ReportSuccess<T>(string message, ConflictInfo<T> conflict);
    }
}
