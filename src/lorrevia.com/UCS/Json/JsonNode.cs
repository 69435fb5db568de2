/*
 * Parses a node from the JSON answer text, giving its ID, code and instance type. GetObject
 * deserializes through JsonBase.
 */
using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// A node (GET Owners/{owner}/Nodes/{node}).
    /// </summary>
    public class JsonNode : JsonBase
    {
        public static JsonNode GetObject(string inJson)
        {
            return DeserializeObject<JsonNode>(inJson);
        }

        public string NodeID { get; set; }
        public string NodeCD { get; set; }
        public InstanceTypeCode InstanceType { get; set; }
    }
}
