/*
 * Maps one row of table U21T onto an object and builds the INSERT, UPDATE and DELETE text for it;
 * the constructors register these builders with the DBTableSQL base through SetInterface, along
 * with the clear and rollback methods. Each builder first calls the GetValue hook. It then
 * snapshots the update count and both times for RecoverMethod, and stamps new values. Rows are
 * loaded from a data reader, from a fresh fetch by ID (the Refresh methods) or from a Base64
 * encoded string, and each load ends with the SetValue hook. UPDATE and DELETE match on the old
 * update count as an optimistic concurrency check.
 */
namespace lorrevia.com.BCL.DB {
  using System;
  using lorrevia.com.Bridge.Common;
  using lorrevia.com.Bridge.DB;


  public class TBLUserJunction_Base : DBTableSQL {
    public TBLUserJunction_Base() {
      // All three constructors register the same five methods before calling Clear; a new
      // constructor should do the same so every instance is wired identically.
      SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
      Clear();
    }

    public TBLUserJunction_Base(DBReaderBase inReader) : base(inReader) {
      SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
      Clear();
      // Clear runs first so any field the reader does not set keeps its default.
      SetRecord(inReader);
    }

    protected virtual void ClearRecord() {
      // A new GUID is generated on every clear, so an object that is cleared and inserted again
      // gets a new key instead of reusing the old one.
      m_UserJunctionID = GUID.GetGUID();
      m_OwnerID = string.Empty;
      m_UserID = string.Empty;
      m_CreateTime = UTCDateTime.InitialDateTime;
      m_UpdateTime = UTCDateTime.InitialDateTime;
      m_UpdateCount = 0;
      // ClearValue runs last so a subclass resets its own fields after the base fields are at
      // their defaults.
      ClearValue();
    }

    protected virtual string InsertSQL() {
      // GetValue runs before any field is read, so a subclass can push its own properties into
      // these fields first.
      GetValue();

      // ロールバック用の情報を保持(本処理用にChange値を設定後も、複数回呼ばれる可能性があるので...) 
      m_RecoverUpdateCount = m_UpdateCount;
      m_RecoverCreateTime = new UTCDateTime(m_CreateTime.DateTime);
      m_RecoverUpdateTime = new UTCDateTime(m_UpdateTime.DateTime);

      // Update time is a separate UTCDateTime built from the create time, so a new row has
      // identical stamps; the update count is written as it stands, which is 0 after a clear.
      m_CreateTime = UTCDateTime.NowDateTime;
      m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

      return "INSERT INTO U21T (U21000,U21001,U21002,U21901,U21902,U21903) VALUES ("
                        + DBTableSQLBase.SetDBString(m_UserJunctionID)
              + "," + DBTableSQLBase.SetDBString(m_OwnerID)
              + "," + DBTableSQLBase.SetDBString(m_UserID)
              + "," + DBTableSQLBase.SetDBUTCDateTime(m_CreateTime)
              + "," + DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime)
              + "," + DBTableSQLBase.SetDBInt(m_UpdateCount)
              + ")";
    }
    protected virtual string UpdateSQL() {
      GetValue();

      // ロールバック用の情報を保持(本処理用にChange値を設定後も、複数回呼ばれる可能性があるので...) 
      m_RecoverUpdateCount = m_UpdateCount;
      m_RecoverCreateTime = new UTCDateTime(m_CreateTime.DateTime);
      m_RecoverUpdateTime = new UTCDateTime(m_UpdateTime.DateTime);

      // Example: a row loaded with count 3 produces SET U21903=4 WHERE ... AND U21903 = 3, so if
      // another writer has already raised the count, no row matches and the stale update is not
      // applied.
      m_UpdateCount++;
      m_UpdateTime = UTCDateTime.NowDateTime;

      // The create time is written back unchanged and the key column U21000 appears only in the
      // WHERE clause, so an update never changes the key.
      return "UPDATE U21T SET U21001=" + DBTableSQLBase.SetDBString(m_OwnerID)
                          + ",U21002=" + DBTableSQLBase.SetDBString(m_UserID)
                          + ",U21901=" + DBTableSQLBase.SetDBUTCDateTime(m_CreateTime)
                          + ",U21902=" + DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime)
                          + ",U21903=" + DBTableSQLBase.SetDBInt(m_UpdateCount)
                  + " WHERE U21000 = " + DBTableSQLBase.SetDBString(m_UserJunctionID)
                  + " AND U21903 = "   + DBTableSQLBase.SetDBInt(m_RecoverUpdateCount);
    }
    protected virtual string DeleteSQL() {
      GetValue();

      // ロールバック用の情報を保持(本処理用にChange値を設定後も、複数回呼ばれる可能性があるので...) 
      m_RecoverUpdateCount = m_UpdateCount;
      m_RecoverCreateTime = new UTCDateTime(m_CreateTime.DateTime);
      m_RecoverUpdateTime = new UTCDateTime(m_UpdateTime.DateTime);

      // The count is raised even though the row is removed; the WHERE uses the pre-increment
      // value, so a row changed elsewhere since loading is not deleted.
      m_UpdateCount++;
      return "DELETE FROM U21T "
                  + " WHERE U21000 = " + DBTableSQLBase.SetDBString(m_UserJunctionID)
                  + " AND U21903 = "   + DBTableSQLBase.SetDBInt(m_RecoverUpdateCount);
    }

    protected virtual void SetRecord(DBReaderBase inReader) {
      m_UserJunctionID = inReader.GetDBString("U21000");
      m_OwnerID = inReader.GetDBString("U21001");
      m_UserID = inReader.GetDBString("U21002");
      m_CreateTime = inReader.GetDBUTCDateTime("U21901");
      m_UpdateTime = inReader.GetDBUTCDateTime("U21902");
      m_UpdateCount = inReader.GetDBInt("U21903");
      SetValue();
    }

    /// <summary>
    /// Hooks for subclasses: SetValue runs after fields are loaded, GetValue before they are
    /// written or encoded, and ClearValue after they are reset.
    /// </summary>
    protected virtual void SetValue() { }
    protected virtual void GetValue() { }
    protected virtual void ClearValue() { }

    /// <summary>
    /// Restores only the count and the two times from the snapshot taken by the last SQL builder;
    /// ID, owner and user stay as they are. It needs a prior builder call, because the snapshot
    /// fields are assigned nowhere else.
    /// </summary>
    protected virtual void RecoverMethod() {
      m_UpdateCount = m_RecoverUpdateCount;                  // 更新カウント
      m_UpdateTime = new UTCDateTime(m_RecoverUpdateTime.DateTime);                  // 更新日時
      m_CreateTime = new UTCDateTime(m_RecoverCreateTime.DateTime);                  // 追加日時
    }

    public virtual void Refresh(DBConnectionBase inConnection) {
      // Looks the row up again by the current ID; if the row is missing, DBUserException is thrown
      // and no field is changed.
      TBLUserJunction tblUserJunction = TBLUserJunction.GetTBLUserJunction(m_UserJunctionID, inConnection);  // データ取得
      if (tblUserJunction == null) {
        throw new DBUserException("Refresh Error -- Data Not Found");  // データがありませんでした。
      }
      SetRefresh(tblUserJunction);  // データの再セット
    }

    public virtual void RefreshWithLock(DBConnectionBase inConnection) {
      TBLUserJunction tblUserJunction = TBLUserJunction.GetTBLUserJunctionWithLock(m_UserJunctionID, inConnection);  // データ取得
      if (tblUserJunction == null) {
        throw new DBUserException("Refresh Error -- Data Not Found");  // データがありませんでした。
      }
      SetRefresh(tblUserJunction);  // データの再セット
    }

    public virtual bool RefreshWithCheck(DBConnectionBase inConnection) {
      // Unlike Refresh, a missing row or a differing count returns false and changes no field; for
      // example, holding count 2 while the stored row has 3 gives false.
      TBLUserJunction tblUserJunction = TBLUserJunction.GetTBLUserJunction(m_UserJunctionID, inConnection);  // データ取得
      if (tblUserJunction == null) {
        return false;  // データがありませんでした。
      }
      if (m_UpdateCount != tblUserJunction.UpdateCount) {
        return false;  // 更新カウントがずれていました。
      }
      SetRefresh(tblUserJunction);  // データの再セット
      return true;
    }

    public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection) {
      TBLUserJunction tblUserJunction = TBLUserJunction.GetTBLUserJunctionWithLock(m_UserJunctionID, inConnection);  // データ取得
      if (tblUserJunction == null) {
        return false;  // データがありませんでした。
      }
      if (m_UpdateCount != tblUserJunction.UpdateCount) {
        return false;  // 更新カウントがずれていました。
      }
      SetRefresh(tblUserJunction);  // データの再セット
      return true;
    }

    private void SetRefresh(TBLUserJunction inTBLUserJunction) {
      m_UserJunctionID = inTBLUserJunction.UserJunctionID;
      m_OwnerID = inTBLUserJunction.OwnerID;
      m_UserID = inTBLUserJunction.UserID;
      m_CreateTime = inTBLUserJunction.CreateTime;
      m_UpdateTime = inTBLUserJunction.UpdateTime;
      m_UpdateCount = inTBLUserJunction.UpdateCount;
      SetValue();
    }

    /// <summary>
    /// Clear runs first, then decoding overwrites all six fields and calls SetValue.
    /// </summary>
    public TBLUserJunction_Base(string inEncodedObject) {
      SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
      Clear();
      SetRecord(inEncodedObject);
    }
    public virtual string EncodedObject {
      get {
        return GetRecord();
      }
      set {
        SetRecord(value);
      }
    }
    private string GetRecord() {
      GetValue();
      // Six slots in a fixed order; SetRecord reads the same indexes, so adding a field means
      // changing both methods together.
      BSTRX bstr = new BSTRX(6);
      bstr[0] = m_UserJunctionID;
      bstr[1] = m_OwnerID;
      bstr[2] = m_UserID;
      bstr[3] = m_CreateTime.SaveDateTimeWithMillisec;
      bstr[4] = m_UpdateTime.SaveDateTimeWithMillisec;
      bstr[5] = m_UpdateCount.ToString();
      return bstr.Base64Extension;
    }
    private void SetRecord(string inBase64) {
      BSTRX bstr = new BSTRX(inBase64, BSTRX.StringStyle.Base64Extension);
      m_UserJunctionID = bstr[0];
      m_OwnerID = bstr[1];
      m_UserID = bstr[2];
      m_CreateTime = new UTCDateTime(bstr[3]);
      m_UpdateTime = new UTCDateTime(bstr[4]);
      // int.Parse throws FormatException if the sixth slot is not an integer, and by then the
      // earlier fields have already been overwritten.
      m_UpdateCount = int.Parse(bstr[5]);
      SetValue();
    }


    private int m_RecoverUpdateCount;  // ロールバックカウント
    private UTCDateTime m_RecoverCreateTime;  // ロールバック用追加時間
    private UTCDateTime m_RecoverUpdateTime;  // ロールバック用更新時間

    private string m_UserJunctionID;  // UserJunctionID
    /// <summary>
    /// Read-only from outside; the ID changes only through ClearRecord, a reader, a refresh or an
    /// encoded string.
    /// </summary>
    public virtual string UserJunctionID {
      get {
        return m_UserJunctionID;
      }
    }
    private string m_OwnerID;  // オーナーID
    public virtual string OwnerID {
      get {
        return m_OwnerID;
      }
      set {
        m_OwnerID = value;
      }
    }
    private string m_UserID;  // ユーザーID
    public virtual string UserID {
      get {
        return m_UserID;
      }
      set {
        m_UserID = value;
      }
    }
    private UTCDateTime m_CreateTime;  // 追加日時
    public virtual UTCDateTime CreateTime {
      get {
        return m_CreateTime;
      }
      set {
        m_CreateTime = value;
      }
    }
    private UTCDateTime m_UpdateTime;  // 更新日時
    public virtual UTCDateTime UpdateTime {
      get {
        return m_UpdateTime;
      }
      set {
        m_UpdateTime = value;
      }
    }
    private int m_UpdateCount;  // 更新カウント
    public virtual int UpdateCount {
      get {
        return m_UpdateCount;
      }
      set {
        m_UpdateCount = value;
      }
    }
  }
}
