using Newtonsoft.Json;
using TalreZa.Methods;

namespace TalreZa
{
    /// <summary>
    /// JSON as the SDK sends it.
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// Serializes <paramref name="value"/> with the SDK's JSON settings.
        /// </summary>
        public static string Stringify(object value)
        {
            // Uses MethodsBase.JSON_SETTINGS, so the output matches the JSON that the SDK's
            // requests send.
            return JsonConvert.SerializeObject(value, MethodsBase.JSON_SETTINGS);
        }
    }
}
