using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// One row of statistics: one monitor type for one hour (or day).
    /// </summary>
    public class JsonResourceExtension : JsonBase
    {
        public MonitorTypeCode MonitorType { get; set; }
    }
}
