/*
 * Wraps a typed conversion delegate behind MigrationBase's untyped migrate, copying its version
 * and type labels from a MigrationChainLink.
 */
using System;

namespace TalreZa.Methods
{
    public class Migration<TIn, TOut> : MigrationBase where TIn : class where TOut : class
    {
        public Func<TIn, TOut> migrator;

        public Migration(MigrationChainLink link, Func<TIn, TOut> migrator)
        {
            this.inVersion = link.inVersion;
            this.outVersion = link.outVersion;
            this.inType = link.inType;
            this.outType = link.outType;
            this.migrator = migrator;
        }

        public override object migrate(object obj)
        {
            // Input that is not a TIn throws InvalidCastException; null reaches the delegate
            // unchanged.
            return this.migrator((TIn) obj);
        }
    }
}
