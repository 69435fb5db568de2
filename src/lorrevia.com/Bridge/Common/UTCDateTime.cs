namespace lorrevia.com.Bridge.Common {
  using System;
  using System.Globalization;

  /// <summary>
  /// One point in time, held as UTC. Texts are "yyyyMMdd" or "yyyyMMddHHmmssfff"; a local
  /// text is turned into UTC when it is read.
  /// </summary>
  public class UTCDateTime {
    private const string c_SaveDate = "yyyyMMdd";
    private const string c_SaveDateTimeWithMillisec = "yyyyMMddHHmmssfff";
    private static readonly string[] s_Formats = { c_SaveDate, c_SaveDateTimeWithMillisec };

    public UTCDateTime(DateTime inDateTime) {
      m_DateTime = inDateTime;
    }

    /// <summary>
    /// Reads a UTC text such as SaveDateTimeWithMillisec gives.
    /// </summary>
    public UTCDateTime(string inText) : this(inText, false) {
    }

    /// <summary>
    /// Reads one of the two text forms; with inLocal the text is local time and is turned into
    /// UTC. A text of another form throws FormatException.
    /// </summary>
    public UTCDateTime(string inText, bool inLocal) {
      if (!doParse(inText, inLocal, out m_DateTime)) {
        throw new FormatException("Invalid date time:" + inText);
      }
    }

    public static bool TryParse(string inText, bool inLocal, out UTCDateTime outUTCDateTime) {
      DateTime dateTime;
      outUTCDateTime = doParse(inText, inLocal, out dateTime) ? new UTCDateTime(dateTime) : null;
      return outUTCDateTime != null;
    }

    private static bool doParse(string inText, bool inLocal, out DateTime outDateTime) {
      DateTimeStyles styles = inLocal ? DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal
                                      : DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal;
      return DateTime.TryParseExact(inText, s_Formats, CultureInfo.InvariantCulture, styles, out outDateTime);
    }

    /// <summary>
    /// The value a cleared record carries until it is first saved.
    /// </summary>
    public static UTCDateTime InitialDateTime {
      get {
        return MinDateTime;
      }
    }
    public static UTCDateTime MinDateTime {
      get {
        return new UTCDateTime(new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc));
      }
    }
    public static UTCDateTime MaxDateTime {
      get {
        return new UTCDateTime(new DateTime(9999, 12, 31, 23, 59, 59, 999, DateTimeKind.Utc));
      }
    }
    public static UTCDateTime NowDateTime {
      get {
        return new UTCDateTime(DateTime.UtcNow);
      }
    }
    /// <summary>
    /// Local time now, carried as it is (for date pickers and local day texts).
    /// </summary>
    public static UTCDateTime NowLocalDateTime {
      get {
        return new UTCDateTime(DateTime.Now);
      }
    }

    public DateTime DateTime {
      get {
        return m_DateTime;
      }
    }
    public string SaveDate {
      get {
        return m_DateTime.ToString(c_SaveDate, CultureInfo.InvariantCulture);
      }
    }
    public string SaveDateTimeWithMillisec {
      get {
        return m_DateTime.ToString(c_SaveDateTimeWithMillisec, CultureInfo.InvariantCulture);
      }
    }

    /// <summary>
    /// "yyyy/MM/dd HH:mm:ss"; with inLocal the UTC value is shown in local time.
    /// </summary>
    public string ToDisplayDateTime(bool inLocal) {
      DateTime dateTime = inLocal ? DateTime.SpecifyKind(m_DateTime, DateTimeKind.Utc).ToLocalTime() : m_DateTime;
      return dateTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    private DateTime m_DateTime;
  }
}
