/*
 * Turns an object into a string-keyed dictionary by serializing it to a JObject with the SDK's
 * shared JSON settings and reading that back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TalreZa.Methods;

namespace TalreZa
{
    public static class JsonToDict
    {
        /// <summary>
        /// The object's JSON members as a dictionary.
        /// </summary>
        public static Dictionary<string, object> ConvertToDictionary(object value)
        {
            return JObject.FromObject(value, JsonSerializer.Create(MethodsBase.JSON_SETTINGS)).ToObject<Dictionary<string, object>>();
        }
    }
}
