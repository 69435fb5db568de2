namespace lorrevia.com.Bridge.DB {
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using lorrevia.com.Bridge.Common;

  /// <summary>
  /// One row of a query result: its values by column name, read back in the forms the
  /// DBTableSQLBase builders write.
  /// </summary>
  public class DBReaderBase {
    public DBReaderBase(Dictionary<string, object> inValues) {
      m_Values = inValues;
    }

    /// <summary>
    /// The text of a string column; NULL gives "".
    /// </summary>
    public string GetDBString(string inColumnName) {
      return m_Values[inColumnName] as string ?? string.Empty;
    }

    public int GetDBInt(string inColumnName) {
      return Convert.ToInt32(m_Values[inColumnName], CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A bool stored as "True"/"False" (SetDBBoolString).
    /// </summary>
    public bool GetDBBoolString(string inColumnName) {
      return bool.Parse(GetDBString(inColumnName));
    }

    /// <summary>
    /// The text stored in the framework's Base64 form (SetDBBase64ExtensionString), decoded.
    /// </summary>
    public string GetDBBase64ExtensionString(string inColumnName) {
      return ConvertMethod.Base64Extension2String(GetDBString(inColumnName));
    }

    /// <summary>
    /// A datetime column, which holds UTC.
    /// </summary>
    public UTCDateTime GetDBUTCDateTime(string inColumnName) {
      return new UTCDateTime(DateTime.SpecifyKind((DateTime)m_Values[inColumnName], DateTimeKind.Utc));
    }

    private Dictionary<string, object> m_Values;
  }
}
