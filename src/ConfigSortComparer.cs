using System.Collections.Generic;

namespace TalreZa
{
    /// <summary>
    /// Orders config property names alphabetically, independent of culture.
    /// </summary>
    public class ConfigSortComparer : IComparer<string>
    {
        /// <summary>
        /// Ordinal compares char codes, so "Zeta" sorts before "alpha".
        /// </summary>
        public int Compare(string x, string y) => string.CompareOrdinal(x, y);
    }
}
