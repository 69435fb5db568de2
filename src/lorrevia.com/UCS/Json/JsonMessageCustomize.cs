using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// The subject and body that replace those of one message code.
    /// </summary>
    public class JsonMessageCustomize : JsonBase
    {
        public string MessageCD { get; set; }
        public bool Enable { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
