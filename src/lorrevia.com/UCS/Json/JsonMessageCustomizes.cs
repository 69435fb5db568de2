/*
 * Parses an owner's message customizations from the JSON answer text. GetObject deserializes the
 * text through JsonBase into MessageCustomizes.
 */
using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// An owner's message customizations (GET Owners/{owner}/MessageCustomizes).
    /// </summary>
    public class JsonMessageCustomizes : JsonBase
    {
        public static JsonMessageCustomizes GetObject(string inJson)
        {
            return DeserializeObject<JsonMessageCustomizes>(inJson);
        }

        public JsonMessageCustomize[] MessageCustomizes { get; set; }
    }
}
