/*
 * Only passes the SDK to MethodsBase; adds no requests.
 */
namespace TalreZa.Methods
{
    public class AppsMethods : MethodsBase
    {
        public AppsMethods(DalvaTecBase sdk) : base(sdk) { }
    }
}
