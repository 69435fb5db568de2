namespace lorrevia.com.BCL.DB {
  using System.Collections.Generic;
  using lorrevia.com.Bridge.DB;


  /// <summary>
  /// User-owner junction record of table U21T: the hand-written half of TBLUserJunction_Base
  /// (constructors and loaders).
  /// </summary>
  public class TBLUserJunction : TBLUserJunction_Base {
    private const string c_Select = "SELECT U21000,U21001,U21002,U21901,U21902,U21903 FROM U21T";

    /// <summary>
    /// New junction with a new ID.
    /// </summary>
    public TBLUserJunction() {
    }

    public TBLUserJunction(DBReaderBase inReader) : base(inReader) {
    }

    /// <summary>
    /// Junction restored from an EncodedObject text.
    /// </summary>
    public TBLUserJunction(string inEncodedObject) : base(inEncodedObject) {
    }

    /// <returns>null when no row has the ID</returns>
    public static TBLUserJunction GetTBLUserJunction(string inUserJunctionID, DBConnectionBase inConnection) {
      return doGetTBLUserJunction(c_Select + " WHERE U21000 = @U21000", inUserJunctionID, inConnection);
    }

    /// <summary>
    /// Like GetTBLUserJunction, and the row stays locked for update until the transaction ends.
    /// </summary>
    public static TBLUserJunction GetTBLUserJunctionWithLock(string inUserJunctionID, DBConnectionBase inConnection) {
      return doGetTBLUserJunction(c_Select + " WITH (UPDLOCK, ROWLOCK) WHERE U21000 = @U21000", inUserJunctionID, inConnection);
    }

    private static TBLUserJunction doGetTBLUserJunction(string inSQL, string inUserJunctionID, DBConnectionBase inConnection) {
      Dictionary<string, object> parameters = new Dictionary<string, object> { { "@U21000", inUserJunctionID } };
      List<DBReaderBase> rows = inConnection.ExecuteQuery(inSQL, parameters);
      return rows.Count == 0 ? null : new TBLUserJunction(rows[0]);
    }
  }
}
