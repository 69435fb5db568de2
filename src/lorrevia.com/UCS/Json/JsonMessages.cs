using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// One page of an owner's messages in creation order (GET Owners/{owner}/Messages).
    /// </summary>
    public class JsonMessages : JsonBase
    {
        public static JsonMessages GetObject(string inJson)
        {
            return DeserializeObject<JsonMessages>(inJson);
        }

        public JsonMessage[] Messages { get; set; }
        public bool hasNext { get; set; }
    }
}
