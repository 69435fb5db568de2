using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// An instance of a node (GET .../Instances/{instance}).
    /// </summary>
    public class JsonInstance : JsonBase
    {
        /// <summary>
        /// The instance that stands for the node itself: no instance ID, the node code as its name.
        /// </summary>
        public JsonInstance(JsonNode inJsonNode)
        {
            InstanceID = string.Empty;
            InstanceName = inJsonNode.NodeCD;
        }
        public JsonInstance() { }

        public static JsonInstance GetObject(string inJson)
        {
            return DeserializeObject<JsonInstance>(inJson);
        }

        public string InstanceID { get; set; }
        public string InstanceName { get; set; }
    }
}
