namespace lorrevia.com.BCL.DB {
  using System.Collections.Generic;
  using lorrevia.com.Bridge.DB;


  /// <summary>
  /// User record of table U20T: the hand-written half of TBLUser_Base (constructors and loaders).
  /// </summary>
  public class TBLUser : TBLUser_Base {
    private const string c_Select = "SELECT U20000,U20001,U20010,U20100,U20200,U20800,U20901,U20902,U20903 FROM U20T";

    /// <summary>
    /// New user with a new ID.
    /// </summary>
    public TBLUser() {
    }

    public TBLUser(DBReaderBase inReader) : base(inReader) {
    }

    /// <summary>
    /// User restored from an EncodedObject text.
    /// </summary>
    public TBLUser(string inEncodedObject) : base(inEncodedObject) {
    }

    /// <returns>null when no row has the ID</returns>
    public static TBLUser GetTBLUser(string inUserID, DBConnectionBase inConnection) {
      return doGetTBLUser(c_Select + " WHERE U20000 = @U20000", inUserID, inConnection);
    }

    /// <summary>
    /// Like GetTBLUser, and the row stays locked for update until the transaction ends.
    /// </summary>
    public static TBLUser GetTBLUserWithLock(string inUserID, DBConnectionBase inConnection) {
      return doGetTBLUser(c_Select + " WITH (UPDLOCK, ROWLOCK) WHERE U20000 = @U20000", inUserID, inConnection);
    }

    private static TBLUser doGetTBLUser(string inSQL, string inUserID, DBConnectionBase inConnection) {
      Dictionary<string, object> parameters = new Dictionary<string, object> { { "@U20000", inUserID } };
      List<DBReaderBase> rows = inConnection.ExecuteQuery(inSQL, parameters);
      return rows.Count == 0 ? null : new TBLUser(rows[0]);
    }
  }
}
