/*
 * Parses an owner's ID and code from the JSON answer text. GetObject deserializes through
 * JsonBase.
 */
using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// An owner (GET Owners/{owner}).
    /// </summary>
    public class JsonOwner : JsonBase
    {
        public static JsonOwner GetObject(string inJson)
        {
            return DeserializeObject<JsonOwner>(inJson);
        }

        public string OwnerID { get; set; }
        public string OwnerCD { get; set; }
    }
}
