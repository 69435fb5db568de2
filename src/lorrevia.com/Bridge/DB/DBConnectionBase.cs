namespace lorrevia.com.Bridge.DB {
  using System.Collections.Generic;

  /// <summary>
  /// A database connection as the record classes use it; DBConnectionSQL is the SQL Server one.
  /// </summary>
  public abstract class DBConnectionBase {
    /// <summary>
    /// Runs an INSERT, UPDATE or DELETE text and returns the number of rows it changed.
    /// </summary>
    public abstract int ExecuteNonQuery(string inSQL);

    /// <summary>
    /// Runs a SELECT whose values are given as parameters ("@name" to value) and returns its rows.
    /// </summary>
    public abstract List<DBReaderBase> ExecuteQuery(string inSQL, Dictionary<string, object> inParameters);
  }
}
