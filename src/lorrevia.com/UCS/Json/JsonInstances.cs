using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// One page of a node's instances (GET .../Instances?Count=n&amp;Skip=n).
    /// </summary>
    public class JsonInstances : JsonBase
    {
        public static JsonInstances GetObject(string inJson)
        {
            return DeserializeObject<JsonInstances>(inJson);
        }

        public JsonInstance[] Instances { get; set; }
        public bool hasNext { get; set; }
    }
}
