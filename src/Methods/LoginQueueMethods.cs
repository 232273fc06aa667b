using System;
using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Models;
using TalreZa.Models.Responses;

namespace TalreZa.Methods
{
    public class LoginQueueMethods : MethodsBase
    {
        public LoginQueueMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// Gets the login queue message of <paramref name="keyPrefix"/> (usually the build id), or null when the login queue holds no data for it.
        /// </summary>
        public async Task<LoginQueueMessage> GetMessage(string keyPrefix)
        {
            var data = await this.Request<LoginQueueData>(HttpMethod.Get, $"queue/{Uri.EscapeDataString(keyPrefix)}", null, this.sdk.loginQueueBaseUrl);
            return data == null ? null : new LoginQueueMessage { Response = data.queueMessage };
        }
    }
}
