using TalreZa.Methods;

namespace TalreZa.Api
{
    public class DataStore : MethodsBase
    {
        public DataStore(DalvaTecBase sdk) : base(sdk) { }
    }
}
