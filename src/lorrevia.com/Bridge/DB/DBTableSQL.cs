namespace lorrevia.com.Bridge.DB {
  using System;

  /// <summary>
  /// Base of the generated record classes. They register their SQL builders and their clear and
  /// recover steps; Insert/Update/Delete run the built SQL and, when it changed no row (an update
  /// count that no longer matches) or failed, call the recover step so the record's count and
  /// timestamps are as before.
  /// </summary>
  public class DBTableSQL : DBTableSQLBase {
    public DBTableSQL() {
    }

    /// <summary>
    /// A record read from a row; the derived class sets its fields from inReader.
    /// </summary>
    public DBTableSQL(DBReaderBase inReader) {
    }

    protected void SetInterface(Func<string> inInsertSQL, Func<string> inUpdateSQL, Func<string> inDeleteSQL, Action inClearRecord, Action inRecoverMethod) {
      m_InsertSQL = inInsertSQL;
      m_UpdateSQL = inUpdateSQL;
      m_DeleteSQL = inDeleteSQL;
      m_ClearRecord = inClearRecord;
      m_RecoverMethod = inRecoverMethod;
    }

    /// <summary>
    /// Empties the record (the derived class also gives it a new key).
    /// </summary>
    public void Clear() {
      m_ClearRecord();
    }

    /// <returns>false when no row was inserted</returns>
    public bool Insert(DBConnectionBase inConnection) {
      return doExecute(m_InsertSQL, inConnection);
    }

    /// <returns>false when the row is gone or was changed since it was read</returns>
    public bool Update(DBConnectionBase inConnection) {
      return doExecute(m_UpdateSQL, inConnection);
    }

    /// <returns>false when the row is gone or was changed since it was read</returns>
    public bool Delete(DBConnectionBase inConnection) {
      return doExecute(m_DeleteSQL, inConnection);
    }

    /// <summary>
    /// Runs the SQL of the builder; recovers when no row changed (false) or the command threw
    /// (the exception goes on).
    /// </summary>
    private bool doExecute(Func<string> inBuildSQL, DBConnectionBase inConnection) {
      string sql = inBuildSQL();
      int rows;
      try {
        rows = inConnection.ExecuteNonQuery(sql);
      } catch {
        m_RecoverMethod();
        throw;
      }
      if (rows == 0) {
        m_RecoverMethod();
        return false;
      }
      return true;
    }

    private Func<string> m_InsertSQL;
    private Func<string> m_UpdateSQL;
    private Func<string> m_DeleteSQL;
    private Action m_ClearRecord;
    private Action m_RecoverMethod;
  }
}
