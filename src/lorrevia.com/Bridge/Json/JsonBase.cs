namespace lorrevia.com.Bridge.Json {
  using System;
  using lorrevia.com.Bridge.Common;
  using Newtonsoft.Json;

  /// <summary>
  /// Base of the JSON classes of the REST APIs. Times are numbers: milliseconds since
  /// 1970-01-01 00:00 UTC.
  /// </summary>
  public class JsonBase {
    private static readonly DateTime s_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static long GetTimeNumber(UTCDateTime inUTCDateTime) {
      return (DateTime.SpecifyKind(inUTCDateTime.DateTime, DateTimeKind.Utc) - s_Epoch).Ticks / TimeSpan.TicksPerMillisecond;
    }

    public static UTCDateTime GetUTCDateTime(long inTimeNumber) {
      return new UTCDateTime(s_Epoch.AddMilliseconds(inTimeNumber));
    }

    public string ToJson() {
      return JsonConvert.SerializeObject(this);
    }

    protected static T DeserializeObject<T>(string inJson) {
      return JsonConvert.DeserializeObject<T>(inJson);
    }
  }
}
