/*
 * Only hands the SDK to MethodsBase; defines no requests.
 */
namespace TalreZa.Methods
{
    public class PvpSessionsMethods : MethodsBase
    {
        public PvpSessionsMethods(DalvaTecBase sdk) : base(sdk) { }
    }
}
