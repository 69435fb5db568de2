using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// Body of POST Owners/{owner}/Messages: a notification to add as a new message of the owner
    /// (and of the node, when NodeCD is given).
    /// </summary>
    public class JsonMessage_Send : JsonBase
    {
        public string NodeCD { get; set; }
        public string MessageCD { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
