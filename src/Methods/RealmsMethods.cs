using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TalreZa.Models;

namespace TalreZa.Methods
{
    public class RealmsMethods : MethodsBase
    {
        public RealmsMethods(DalvaTecBase sdk) : base(sdk) { }

        public async Task<IRealm<object>> GetRealm(string id) => throw new NotImplementedException();

        public async Task<IList<IRealmBackup<object>>> ListRealmBackups(string realmId, int? slotNumber = null) => throw new NotImplementedException();
    }
}
