using System.Net.Http;
using System.Threading.Tasks;
using TalreZa.Models;

namespace TalreZa.Methods
{
    /// <summary>
    /// Calls the backend's named API actions.
    /// </summary>
    public class ApiMethods : MethodsBase
    {
        public ApiMethods(DalvaTecBase sdk) : base(sdk) { }

        /// <summary>
        /// Posts <paramref name="body"/> to the action <paramref name="name"/> and reads its data as <typeparamref name="T"/>.
        /// </summary>
        public async Task<T> POST<T>(string name, object body)
        {
            return await this.Post<T>($"api/{name}", body);
        }
    }
}
