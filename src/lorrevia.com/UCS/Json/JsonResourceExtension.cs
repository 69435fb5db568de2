using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using Newtonsoft.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// One row of statistics: one monitor type for one hour (or day).
    /// </summary>
    public class JsonResourceExtension : JsonBase
    {
        public MonitorTypeCode MonitorType { get; set; }
        /// <summary>
        /// Start of the hour (or day) of the row.
        /// </summary>
        public long Time { get; set; }
        [JsonIgnore]
        public UTCDateTime Time_UTCDateTime { get { return GetUTCDateTime(Time); } }
        /// <summary>
        /// The figures of the monitor type, in the order of StatsDownload's columns
        /// (as many as its RecordBase.DataColCount gives).
        /// </summary>
        public double[] Values { get; set; }
    }
}
