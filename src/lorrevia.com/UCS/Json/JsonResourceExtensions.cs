using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// Statistics of an instance for a day or a month (GET .../ResourceExtensions/{yyyyMMdd}).
    /// </summary>
    public class JsonResourceExtensions : JsonBase
    {
        public static JsonResourceExtensions GetObject(string inJson)
        {
            return DeserializeObject<JsonResourceExtensions>(inJson);
        }

        public JsonResourceExtension[] ResourceExtensions { get; set; }
    }
}
