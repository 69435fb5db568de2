/*
 * Maps one row of table U20T to an object and builds the INSERT, UPDATE and DELETE text that the
 * DBTableSQL base gets through the delegates registered in every constructor. Each builder saves
 * the update count and both timestamps before changing them, so RecoverMethod can put them back,
 * and update and delete match the row by user ID plus the saved count. The refresh methods reload
 * the row through TBLUser and copy it in with SetRefresh. EncodedObject packs the nine fields into
 * one Base64Extension string and unpacks it again. SetValue, GetValue and ClearValue are empty
 * hooks run after loading, before writing and on clearing.
 */
namespace lorrevia.com.BCL.DB {
  using System;
  using lorrevia.com.Bridge.Common;
  using lorrevia.com.Bridge.DB;


  /// <summary>
  /// Record class for user table U20T; same optimistic update count scheme as the junction record,
  /// with role, enable flag and Base64 information.
  /// </summary>
  public class TBLUser_Base : DBTableSQL {
    /// <summary>
    /// Registers the five delegates with the base and then clears, so a new object starts as a
    /// blank record whose user ID is a fresh GUID, ready for InsertSQL.
    /// </summary>
    public TBLUser_Base() {
      SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
      Clear();
    }

    /// <summary>
    /// SetRecord runs after Clear and overwrites all nine fields, including the GUID that Clear
    /// just generated.
    /// </summary>
    public TBLUser_Base(DBReaderBase inReader) : base(inReader) {
      SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
      Clear();
      SetRecord(inReader);
    }

    /// <summary>
    /// Defaults are role User, disabled, empty strings, initial timestamps and count 0.
    /// </summary>
    protected virtual void ClearRecord() {
      // Each Clear gives the record a new user ID.
      m_UserID = GUID.GetGUID();
      m_UserRoleType = UserRoleTypeCode.User;
      m_Enable = false;
      m_OwnerID = string.Empty;
      m_UserCD = string.Empty;
      m_Information = string.Empty;
      m_CreateTime = UTCDateTime.InitialDateTime;
      m_UpdateTime = UTCDateTime.InitialDateTime;
      m_UpdateCount = 0;
      ClearValue();
    }

    protected virtual string InsertSQL() {
      // The GetValue hook runs first so a subclass can push its own state into the fields before
      // the text is built.
      GetValue();

      // ロールバック用の情報を保持(本処理用にChange値を設定後も、複数回呼ばれる可能性があるので...) 
      m_RecoverUpdateCount = m_UpdateCount;
      m_RecoverCreateTime = new UTCDateTime(m_CreateTime.DateTime);
      m_RecoverUpdateTime = new UTCDateTime(m_UpdateTime.DateTime);

      // Both timestamps get the same instant, while the count is written unchanged, so a record
      // inserted straight after Clear starts at 0.
      m_CreateTime = UTCDateTime.NowDateTime;
      m_UpdateTime = new UTCDateTime(m_CreateTime.DateTime);

      // Values go in column order: ID, role as its integer value, enable flag, owner ID, user CD,
      // information as Base64Extension text, create time, update time, count.
      return "INSERT INTO U20T (U20000,U20001,U20010,U20100,U20200,U20800,U20901,U20902,U20903) VALUES ("
                        + DBTableSQLBase.SetDBString(m_UserID)
              + "," + ((int)m_UserRoleType).ToString()
              + "," + DBTableSQLBase.SetDBBoolString(m_Enable)
              + "," + DBTableSQLBase.SetDBString(m_OwnerID)
              + "," + DBTableSQLBase.SetDBString(m_UserCD)
              + "," + DBTableSQLBase.SetDBBase64ExtensionString(m_Information)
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

      // The SET writes count+1 while the WHERE checks the old count; zero rows affected means a
      // concurrent change.
      m_UpdateCount++;
      // Worked case: a record read with count 4 builds SET U20903=5 WHERE U20903=4, and once that
      // succeeds the object's 5 matches the row.
      m_UpdateTime = UTCDateTime.NowDateTime;

      // U20000 is absent from SET, so the key never changes, and CreateTime is written back as it
      // was read.
      return "UPDATE U20T SET U20001=" + ((int)m_UserRoleType).ToString()
                          + ",U20010=" + DBTableSQLBase.SetDBBoolString(m_Enable)
                          + ",U20100=" + DBTableSQLBase.SetDBString(m_OwnerID)
                          + ",U20200=" + DBTableSQLBase.SetDBString(m_UserCD)
                          + ",U20800=" + DBTableSQLBase.SetDBBase64ExtensionString(m_Information)
                          + ",U20901=" + DBTableSQLBase.SetDBUTCDateTime(m_CreateTime)
                          + ",U20902=" + DBTableSQLBase.SetDBUTCDateTime(m_UpdateTime)
                          + ",U20903=" + DBTableSQLBase.SetDBInt(m_UpdateCount)
                  + " WHERE U20000 = " + DBTableSQLBase.SetDBString(m_UserID)
                  + " AND U20903 = "   + DBTableSQLBase.SetDBInt(m_RecoverUpdateCount);
    }
    protected virtual string DeleteSQL() {
      GetValue();

      // ロールバック用の情報を保持(本処理用にChange値を設定後も、複数回呼ばれる可能性があるので...) 
      m_RecoverUpdateCount = m_UpdateCount;
      m_RecoverCreateTime = new UTCDateTime(m_CreateTime.DateTime);
      m_RecoverUpdateTime = new UTCDateTime(m_UpdateTime.DateTime);

      // Bumping on delete makes a repeated delete with the same object miss.
      m_UpdateCount++;
      // Delete touches no timestamps; the saved copies still let RecoverMethod undo the count
      // bump.
      return "DELETE FROM U20T "
                  + " WHERE U20000 = " + DBTableSQLBase.SetDBString(m_UserID)
                  + " AND U20903 = "   + DBTableSQLBase.SetDBInt(m_RecoverUpdateCount);
    }

    protected virtual void SetRecord(DBReaderBase inReader) {
      // Reads the same nine columns the INSERT writes, with U20800 decoded from Base64Extension.
      m_UserID = inReader.GetDBString("U20000");
      m_UserRoleType = (UserRoleTypeCode)inReader.GetDBInt("U20001");
      m_Enable = inReader.GetDBBoolString("U20010");
      m_OwnerID = inReader.GetDBString("U20100");
      m_UserCD = inReader.GetDBString("U20200");
      m_Information = inReader.GetDBBase64ExtensionString("U20800");
      m_CreateTime = inReader.GetDBUTCDateTime("U20901");
      m_UpdateTime = inReader.GetDBUTCDateTime("U20902");
      m_UpdateCount = inReader.GetDBInt("U20903");
      // SetValue runs last so a subclass sees fully loaded fields.
      SetValue();
    }

    protected virtual void SetValue() { }
    protected virtual void GetValue() { }
    protected virtual void ClearValue() { }

    /// <summary>
    /// Restores only count and timestamps saved by the last SQL builder call.
    /// </summary>
    protected virtual void RecoverMethod() {
      // New UTCDateTime objects are built from the saved values, so the restored fields do not
      // share objects with the recover fields.
      m_UpdateCount = m_RecoverUpdateCount;                  // 更新カウント
      m_UpdateTime = new UTCDateTime(m_RecoverUpdateTime.DateTime);                  // 更新日時
      m_CreateTime = new UTCDateTime(m_RecoverCreateTime.DateTime);                  // 追加日時
    }

    public virtual void Refresh(DBConnectionBase inConnection) {
      // The lookup uses only m_UserID, so the stored row is taken whatever its count and any
      // unsaved local edits are overwritten; a missing row throws DBUserException.
      TBLUser tblUser = TBLUser.GetTBLUser(m_UserID, inConnection);  // データ取得
      if (tblUser == null) {
        throw new DBUserException("Refresh Error -- Data Not Found");  // データがありませんでした。
      }
      SetRefresh(tblUser);  // データの再セット
    }

    public virtual void RefreshWithLock(DBConnectionBase inConnection) {
      // Same as Refresh but fetches through GetTBLUserWithLock.
      TBLUser tblUser = TBLUser.GetTBLUserWithLock(m_UserID, inConnection);  // データ取得
      if (tblUser == null) {
        throw new DBUserException("Refresh Error -- Data Not Found");  // データがありませんでした。
      }
      SetRefresh(tblUser);  // データの再セット
    }

    /// <summary>
    /// Fails quietly on a missing row or count mismatch, leaving local fields untouched.
    /// </summary>
    public virtual bool RefreshWithCheck(DBConnectionBase inConnection) {
      TBLUser tblUser = TBLUser.GetTBLUser(m_UserID, inConnection);  // データ取得
      if (tblUser == null) {
        return false;  // データがありませんでした。
      }
      // Worked case: this object holds count 4 and another writer has since moved the row to 5, so
      // this returns false and the fields stay as they were.
      if (m_UpdateCount != tblUser.UpdateCount) {
        return false;  // 更新カウントがずれていました。
      }
      SetRefresh(tblUser);  // データの再セット
      return true;
    }

    /// <summary>
    /// Locking form of RefreshWithCheck, with the same two false cases.
    /// </summary>
    public virtual bool RefreshWithLockCheck(DBConnectionBase inConnection) {
      TBLUser tblUser = TBLUser.GetTBLUserWithLock(m_UserID, inConnection);  // データ取得
      if (tblUser == null) {
        return false;  // データがありませんでした。
      }
      if (m_UpdateCount != tblUser.UpdateCount) {
        return false;  // 更新カウントがずれていました。
      }
      SetRefresh(tblUser);  // データの再セット
      return true;
    }

    private void SetRefresh(TBLUser inTBLUser) {
      // Timestamps are assigned as returned by the fetched object, not copied the way
      // RecoverMethod copies them.
      m_UserID = inTBLUser.UserID;
      m_UserRoleType = inTBLUser.UserRoleType;
      m_Enable = inTBLUser.Enable;
      m_OwnerID = inTBLUser.OwnerID;
      m_UserCD = inTBLUser.UserCD;
      m_Information = inTBLUser.Information;
      m_CreateTime = inTBLUser.CreateTime;
      m_UpdateTime = inTBLUser.UpdateTime;
      m_UpdateCount = inTBLUser.UpdateCount;
      SetValue();
    }

    /// <summary>
    /// Clear first gives a GUID, which SetRecord then replaces with the decoded user ID.
    /// </summary>
    public TBLUser_Base(string inEncodedObject) {
      SetInterface(InsertSQL, UpdateSQL, DeleteSQL, ClearRecord, RecoverMethod);
      Clear();
      SetRecord(inEncodedObject);
    }
    /// <summary>
    /// The setter replaces all nine fields of an existing object, including the user ID, which has
    /// no public setter.
    /// </summary>
    public virtual string EncodedObject {
      get {
        return GetRecord();
      }
      set {
        SetRecord(value);
      }
    }
    /// <summary>
    /// Nine fields; positions must stay in step with SetRecord below.
    /// </summary>
    private string GetRecord() {
      // GetValue runs first so subclass state reaches the fields before they are packed.
      GetValue();
      BSTRX bstr = new BSTRX(9);
      bstr[0] = m_UserID;
      bstr[1] = Convert.ToString((int)m_UserRoleType);
      // bool.ToString gives "True"/"False", which bool.Parse in SetRecord reads back.
      bstr[2] = m_Enable.ToString();
      bstr[3] = m_OwnerID;
      bstr[4] = m_UserCD;
      bstr[5] = m_Information;
      // Timestamps are stored as SaveDateTimeWithMillisec text, which SetRecord hands to the
      // UTCDateTime string constructor.
      bstr[6] = m_CreateTime.SaveDateTimeWithMillisec;
      bstr[7] = m_UpdateTime.SaveDateTimeWithMillisec;
      // The count travels with the record, so a decoded object can still match the WHERE count
      // check in UpdateSQL and DeleteSQL.
      bstr[8] = m_UpdateCount.ToString();
      return bstr.Base64Extension;
    }
    private void SetRecord(string inBase64) {
      BSTRX bstr = new BSTRX(inBase64, BSTRX.StringStyle.Base64Extension);
      m_UserID = bstr[0];
      // Parses fail with exceptions on bad input; an unknown role number is cast without a check.
      m_UserRoleType = (UserRoleTypeCode)int.Parse(bstr[1]);
      m_Enable = bool.Parse(bstr[2]);
      m_OwnerID = bstr[3];
      m_UserCD = bstr[4];
      m_Information = bstr[5];
      m_CreateTime = new UTCDateTime(bstr[6]);
      m_UpdateTime = new UTCDateTime(bstr[7]);
      m_UpdateCount = int.Parse(bstr[8]);
      SetValue();
    }


    /// <summary>
    /// Written only by the three SQL builders and read only by RecoverMethod and the WHERE clauses
    /// of UPDATE and DELETE.
    /// </summary>
    private int m_RecoverUpdateCount;  // ロールバックカウント
    private UTCDateTime m_RecoverCreateTime;  // ロールバック用追加時間
    private UTCDateTime m_RecoverUpdateTime;  // ロールバック用更新時間

    /// <summary>
    /// Key column U20000. It has no public setter and changes only through Clear, loading, refresh
    /// or EncodedObject.
    /// </summary>
    private string m_UserID;  // UserID
    public virtual string UserID {
      get {
        return m_UserID;
      }
    }
    private UserRoleTypeCode m_UserRoleType;  // UserRoleType
    public virtual UserRoleTypeCode UserRoleType {
      get {
        return m_UserRoleType;
      }
      set {
        m_UserRoleType = value;
      }
    }
    private bool m_Enable;  // 有効
    public virtual bool Enable {
      get {
        return m_Enable;
      }
      set {
        m_Enable = value;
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
    private string m_UserCD;  // ユーザーCD
    public virtual string UserCD {
      get {
        return m_UserCD;
      }
      set {
        m_UserCD = value;
      }
    }
    private string m_Information;  // 情報
    public virtual string Information {
      get {
        return m_Information;
      }
      set {
        m_Information = value;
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
    /// <summary>
    /// UpdateSQL and DeleteSQL compare this value in their WHERE clause, so setting it by hand
    /// changes which stored version of the row they can match.
    /// </summary>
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
