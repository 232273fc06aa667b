using System;

namespace TalreZa.Methods
{
    public class Migration<TIn, TOut> : MigrationBase where TIn : class where TOut : class
    {
        public Func<TIn, TOut> migrator;

        public override object migrate(object obj)
        {
            return this.migrator((TIn) obj);
        }
    }
}
