/*
 * Base for one migration step, whose subclasses turn a dynamic object of inVersion/inType into
 * outVersion/outType.
 */
using System;

namespace TalreZa.Methods
{
    public abstract class MigrationBase
    {
        public int inVersion;
        public int outVersion;
        public Type inType;
        public Type outType;
        public abstract dynamic migrate(dynamic obj);
    }
}
