using TalreZa.Models;

namespace TalreZa
{
    public static class MoonDataTypeUtilities
    {
        /// <summary>
        /// The revision that a changed entity gets: the one after its current revision.
        /// </summary>
        public static int ComputeRevision<TInfo>(IModelBase<TInfo> entity)
        {
            // Example: revision 3 gives 4. The entity itself is not changed.
            return entity.revision + 1;
        }
    }
}
