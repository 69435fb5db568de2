using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// One page of an owner's nodes (GET Owners/{owner}/Nodes?Skip=n).
    /// </summary>
    public class JsonNodes : JsonBase
    {
        public static JsonNodes GetObject(string inJson)
        {
            return DeserializeObject<JsonNodes>(inJson);
        }

        public JsonNode[] Nodes { get; set; }
        public bool hasNext { get; set; }
    }
}
