/*
 * The JSON shape of one owner message. Both times are carried as numbers. Read-only helpers turn
 * them into UTCDateTime and are marked JsonIgnore, so they are neither written nor read.
 * CreateTime and CreateSequence together order the messages; the message list request also takes
 * them as query values.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using Newtonsoft.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// One message of an owner.
    /// </summary>
    public class JsonMessage : JsonBase
    {
        public long CreateTime { get; set; }
        /// <summary>
        /// JsonIgnore keeps this derived value out of the JSON, so CreateTime stays the only stored
        /// form.
        /// </summary>
        [JsonIgnore]
        public UTCDateTime CreateTime_UTCDateTime { get { return GetUTCDateTime(CreateTime); } }
        /// <summary>
        /// Order of messages made in the same millisecond.
        /// </summary>
        public int CreateSequence { get; set; }
        public string MessageID { get; set; }
        public string NodeID { get; set; }
        public string InstanceID { get; set; }
        public MessageTypeCode MessageType { get; set; }
        public OccurrenceReasonCode OccurrenceReason { get; set; }
        public MessageStatusCode MessageStatus { get; set; }
        public MonitorTypeCode MonitorType { get; set; }
        public long OccurredTime { get; set; }
        /// <summary>
        /// Like CreateTime_UTCDateTime, this is derived from the number and kept out of the JSON.
        /// </summary>
        [JsonIgnore]
        public UTCDateTime OccurredTime_UTCDateTime { get { return GetUTCDateTime(OccurredTime); } }
        public string MessageCD { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
    }
}
