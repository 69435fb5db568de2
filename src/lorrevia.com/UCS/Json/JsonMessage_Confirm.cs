using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// Body of PUT Owners/{owner}/MessageConfirm: the messages to mark confirmed.
    /// </summary>
    public class JsonMessage_Confirm : JsonBase
    {
        public string[] MessageIDs { get; set; }
    }
}
