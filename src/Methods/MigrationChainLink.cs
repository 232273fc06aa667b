/*
 * Node in a doubly linked chain of versions that points to its neighbours and records the input
 * and output types and version numbers.
 */
using System;

namespace TalreZa.Methods
{
    public class MigrationChainLink
    {
        public string version;
        public MigrationChainLink previousVersion;
        public MigrationChainLink nextVersion;
        public Type inType;
        public Type outType;
        public int inVersion;
        public int outVersion;
    }
}
