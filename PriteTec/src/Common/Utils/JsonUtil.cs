/*
 * Converts objects to and from JSON with one shared camelCase setting, which API bodies and log
 * text both use.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace PriteTec.Common.Utils
{
    /// <summary>
    /// JSON with camelCase property names, the form the server reads (eventManifest.eventType).
    /// </summary>
    public static class JsonUtil
    {
        /// <summary>
        /// Serialize and Deserialize share this instance, so names written and names read back
        /// follow the same camelCase rule.
        /// </summary>
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new CamelCasePropertyNamesContractResolver()
        };

        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, settings);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }
    }
}
