using lorrevia.com.Bridge.Json;

namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// One month of a calendar and its holidays.
    /// </summary>
    public class JsonCalendar_Month : JsonBase
    {
        public int Month { get; set; }
        public int[] Holidays { get; set; }
    }
}
