using System;
using System.Threading.Tasks;

namespace TalreZa.Methods
{
    public class LoginQueueMethods : MethodsBase
    {
        public LoginQueueMethods(DalvaTecBase sdk) : base(sdk) { }
    }
}
