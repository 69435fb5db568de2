namespace lorrevia.com.Bridge.DB {
  using System.Globalization;
  using lorrevia.com.Bridge.Common;

  /// <summary>
  /// SQL Server literals of values, for the SQL texts the record classes compose.
  /// </summary>
  public class DBTableSQLBase {
    /// <summary>
    /// N'...' with every ' doubled.
    /// </summary>
    public static string SetDBString(string inValue) {
      return "N'" + inValue.Replace("'", "''") + "'";
    }

    /// <summary>
    /// N'True' or N'False' (read back by DBReaderBase.GetDBBoolString).
    /// </summary>
    public static string SetDBBoolString(bool inValue) {
      return SetDBString(inValue.ToString());
    }

    /// <summary>
    /// The text in the framework's Base64 form, quoted (read back by
    /// DBReaderBase.GetDBBase64ExtensionString).
    /// </summary>
    public static string SetDBBase64ExtensionString(string inValue) {
      return SetDBString(ConvertMethod.String2Base64Extension(inValue));
    }

    /// <summary>
    /// ISO 8601 text of the UTC value, e.g. '2024-05-01T12:34:56.789', which SQL Server reads
    /// whatever its language and date format settings.
    /// </summary>
    public static string SetDBUTCDateTime(UTCDateTime inValue) {
      return "'" + inValue.DateTime.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
    }

    public static string SetDBInt(int inValue) {
      return inValue.ToString(CultureInfo.InvariantCulture);
    }
  }
}
