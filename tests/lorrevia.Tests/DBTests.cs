/*
 * Exercises TBLUser, TBLUserJunction and the SQL helpers with no database. FakeConnection captures
 * each SQL text and parameter set and returns scripted results. Each test builds a record, calls
 * Insert, Update, Delete or a Refresh variant, then inspects both the captured SQL and the
 * record's fields. The failure tests depend on the records putting back their counter and times
 * when a statement affects no row or throws. The script tests reach BCLDBCreateClass's private
 * GetSQL by reflection and check the CREATE TABLE script against the columns the Insert statements
 * name.
 */
namespace lorrevia.Tests {
  using System;
  using System.Collections.Generic;
  using System.Data.SqlClient;
  using System.Reflection;
  using System.Text;
  using System.Text.RegularExpressions;
  using lorrevia.com.BCL.DB;
  using lorrevia.com.Bridge.Common;
  using lorrevia.com.Bridge.DB;
  using Xunit;

  /// <summary>
  /// The database layer without a server: record encoding, the SQL the records send to a fake
  /// connection with their recovery on failure, and the embedded creation scripts.
  /// </summary>
  public class DBTests {
    /// <summary>
    /// Records every SQL text and answers with the row count and rows the test sets.
    /// </summary>
    private class FakeConnection : DBConnectionBase {
      /// <summary>
      /// Defaults to 1 so Insert and Update succeed; a test sets 0 to make a statement match no
      /// row.
      /// </summary>
      public int RowsAffected = 1;
      public bool Throw;
      public List<string> SQLs = new List<string>();
      /// <summary>
      /// Holds only the parameters of the most recent query, because each ExecuteQuery call
      /// replaces it.
      /// </summary>
      public Dictionary<string, object> Parameters;
      /// <summary>
      /// ExecuteQuery returns this same list, not a copy, so clearing it in a test changes what
      /// later queries see.
      /// </summary>
      public List<DBReaderBase> Rows = new List<DBReaderBase>();

      public override int ExecuteNonQuery(string inSQL) {
        // The text is recorded before the Throw check, so a test can still inspect the statement
        // that failed.
        SQLs.Add(inSQL);
        if (Throw) {
          throw new InvalidOperationException("connection lost");
        }
        return RowsAffected;
      }

      public override List<DBReaderBase> ExecuteQuery(string inSQL, Dictionary<string, object> inParameters) {
        SQLs.Add(inSQL);
        Parameters = inParameters;
        return Rows;
      }
    }

    /// <summary>
    /// Both times carry milliseconds, so the round trips show that milliseconds survive encoding
    /// and the SQL literal.
    /// </summary>
    private static readonly DateTime s_Created = new DateTime(2024, 5, 1, 12, 34, 56, 789, DateTimeKind.Utc);
    private static readonly DateTime s_Updated = new DateTime(2024, 6, 2, 1, 2, 3, 4, DateTimeKind.Utc);

    /// <summary>
    /// Every string field holds a character that needs escaping: a single quote, a tab, a
    /// backslash, a CRLF or non-ASCII text. UpdateCount starts at 5 so later tests can see it move
    /// or stay.
    /// </summary>
    private static TBLUser doNewUser() {
      TBLUser user = new TBLUser();
      user.UserRoleType = UserRoleTypeCode.Administrator;
      user.Enable = true;
      user.OwnerID = "O'wner";
      user.UserCD = "cd\t1";
      user.Information = "情報\\line1\r\nline2";
      user.CreateTime = new UTCDateTime(s_Created);
      user.UpdateTime = new UTCDateTime(s_Updated);
      user.UpdateCount = 5;
      return user;
    }

    private static void doAssertSame(TBLUser inExpected, TBLUser inActual) {
      Assert.Equal(inExpected.UserID, inActual.UserID);
      Assert.Equal(inExpected.UserRoleType, inActual.UserRoleType);
      Assert.Equal(inExpected.Enable, inActual.Enable);
      Assert.Equal(inExpected.OwnerID, inActual.OwnerID);
      Assert.Equal(inExpected.UserCD, inActual.UserCD);
      Assert.Equal(inExpected.Information, inActual.Information);
      // DateTime equality compares ticks only, so Kind is checked separately where it matters.
      Assert.Equal(inExpected.CreateTime.DateTime, inActual.CreateTime.DateTime);
      Assert.Equal(inExpected.UpdateTime.DateTime, inActual.UpdateTime.DateTime);
      Assert.Equal(inExpected.UpdateCount, inActual.UpdateCount);
    }

    /// <summary>
    /// A row as SQL Server would return it for the user, with another update count.
    /// </summary>
    private static DBReaderBase doUserRow(TBLUser inUser, int inUpdateCount) {
      // Stores each value in the form the record's reader must convert: the role as int, Enable as
      // the text True or False, and Information as Base64 of its UTF-8 bytes. CreateTime has
      // Unspecified kind so the test can see it come back as UTC, and U20903 takes inUpdateCount
      // so the row can differ from the record.
      return new DBReaderBase(new Dictionary<string, object> {
        { "U20000", inUser.UserID }, { "U20001", (int)inUser.UserRoleType }, { "U20010", inUser.Enable.ToString() },
        { "U20100", inUser.OwnerID }, { "U20200", inUser.UserCD },
        { "U20800", Convert.ToBase64String(Encoding.UTF8.GetBytes(inUser.Information)) },
        { "U20901", DateTime.SpecifyKind(s_Created, DateTimeKind.Unspecified) }, { "U20902", s_Updated },
        { "U20903", inUpdateCount },
      });
    }

    [Fact]
    public void EncodedObject_RoundTrips() {
      TBLUser user = doNewUser();
      // Decoding EncodedObject into a new record must reproduce every field, escaped characters
      // included.
      doAssertSame(user, new TBLUser(user.EncodedObject));

      TBLUserJunction junction = new TBLUserJunction();
      junction.OwnerID = "owner\\1";
      junction.UserID = user.UserID;
      junction.CreateTime = new UTCDateTime(s_Created);
      junction.UpdateTime = new UTCDateTime(s_Updated);
      junction.UpdateCount = 7;
      TBLUserJunction copy = new TBLUserJunction(junction.EncodedObject);
      Assert.Equal(junction.UserJunctionID, copy.UserJunctionID);
      Assert.Equal(junction.OwnerID, copy.OwnerID);
      Assert.Equal(junction.UserID, copy.UserID);
      Assert.Equal(s_Created, copy.CreateTime.DateTime);
      Assert.Equal(s_Updated, copy.UpdateTime.DateTime);
      Assert.Equal(7, copy.UpdateCount);
    }

    [Fact]
    public void Literals_AreSQLServerText() {
      // SetDBString doubles the single quote and adds the N prefix for Unicode text; the date
      // literal has three millisecond digits and no zone.
      Assert.Equal("N'O''wner'", DBTableSQLBase.SetDBString("O'wner"));
      Assert.Equal("N'True'", DBTableSQLBase.SetDBBoolString(true));
      Assert.Equal("'2024-05-01T12:34:56.789'", DBTableSQLBase.SetDBUTCDateTime(new UTCDateTime(s_Created)));
      Assert.Equal("-12", DBTableSQLBase.SetDBInt(-12));

      FakeConnection connection = new FakeConnection();
      TBLUser user = doNewUser();
      // Insert sends one statement quoted the same way as the helpers above, with Information
      // written as its Base64 text.
      Assert.True(user.Insert(connection));
      Assert.Contains("N'O''wner'", connection.SQLs[0]);
      Assert.Contains("N'" + Convert.ToBase64String(Encoding.UTF8.GetBytes(user.Information)) + "'", connection.SQLs[0]);
      // Insert leaves UpdateCount at 5 but replaces CreateTime with a new value.
      Assert.Equal(5, user.UpdateCount);
      Assert.NotEqual(s_Created, user.CreateTime.DateTime);
    }

    [Fact]
    public void Update_OneRow_CountsUp() {
      FakeConnection connection = new FakeConnection();
      TBLUser user = doNewUser();
      // Update raises the count from 5 to 6 in the SET list while the WHERE clause still requires
      // the old 5, so the row changes only if its count is unchanged since it was read. UpdateTime
      // is renewed as well.
      Assert.True(user.Update(connection));
      Assert.Equal(6, user.UpdateCount);
      Assert.Contains("U20903=6", connection.SQLs[0]);
      Assert.EndsWith("U20903 = 5", connection.SQLs[0]);
      Assert.NotEqual(s_Updated, user.UpdateTime.DateTime);
    }

    [Fact]
    public void UpdateDelete_NoRowOrError_Recovers() {
      FakeConnection connection = new FakeConnection { RowsAffected = 0 };
      TBLUser user = doNewUser();
      // With RowsAffected 0, Update and Delete both return false, and the count 5 and both
      // original times are back in place.
      Assert.False(user.Update(connection));
      Assert.False(user.Delete(connection));
      Assert.Equal(5, user.UpdateCount);
      Assert.Equal(s_Created, user.CreateTime.DateTime);
      Assert.Equal(s_Updated, user.UpdateTime.DateTime);

      // A throwing connection must propagate the exception and still restore the junction's count
      // 3 and its initial UpdateTime.
      connection.Throw = true;
      TBLUserJunction junction = new TBLUserJunction();
      junction.UpdateCount = 3;
      Assert.Throws<InvalidOperationException>(() => junction.Update(connection));
      Assert.Equal(3, junction.UpdateCount);
      Assert.Equal(UTCDateTime.InitialDateTime.DateTime, junction.UpdateTime.DateTime);
    }

    [Fact]
    public void Refresh_ReadsRowByParameter() {
      FakeConnection connection = new FakeConnection();
      TBLUser user = doNewUser();
      connection.Rows.Add(doUserRow(user, 9));
      // The row has count 9 while the record has 5, so RefreshWithCheck returns false and leaves
      // the record unchanged. The key travels as the @U20000 parameter, not as inline text.
      Assert.False(user.RefreshWithCheck(connection));
      Assert.Equal(5, user.UpdateCount);
      Assert.Equal(user.UserID, connection.Parameters["@U20000"]);
      Assert.EndsWith("FROM U20T WHERE U20000 = @U20000", connection.SQLs[0]);

      // The expected record differs only in its count, because RefreshWithLock overwrites every
      // field from the row, decoding the Base64 and text Boolean and turning the unspecified
      // CreateTime into UTC.
      TBLUser expected = new TBLUser(user.EncodedObject);
      expected.UpdateCount = 9;
      user.RefreshWithLock(connection);
      // The locking read puts the UPDLOCK, ROWLOCK table hint before the same WHERE clause.
      Assert.Contains("WITH (UPDLOCK, ROWLOCK) WHERE U20000 = @U20000", connection.SQLs[1]);
      doAssertSame(expected, user);
      Assert.Equal(DateTimeKind.Utc, user.CreateTime.DateTime.Kind);

      // With no rows, the junction lookup yields null while Refresh throws DBUserException.
      connection.Rows.Clear();
      Assert.Null(TBLUserJunction.GetTBLUserJunctionWithLock("x", connection));
      Assert.Equal("x", connection.Parameters["@U21000"]);
      Assert.Throws<DBUserException>(() => user.Refresh(connection));
    }

    private static readonly string[] s_Scripts = { "CreateDB", "CreateUser", "CreateTBL" };

    /// <summary>
    /// A script as BCLDBCreateClass builds it (its private GetSQL), with recognisable values.
    /// </summary>
    private static string doGetSQL(string inName) {
      // GetSQL is private and static, so if it is renamed or its eight parameters change, every
      // script test fails here.
      MethodInfo getSQL = typeof(BCLDBCreateClass).GetMethod("GetSQL", BindingFlags.NonPublic | BindingFlags.Static);
      // The resource name comes first, then the seven values in order: database name, data file
      // path and size, log file path and size, login and password.
      object[] arguments = { "lorrevia.com.BCL.DB." + inName + ".sql", "TestDB", @"C:\Data\TestDB.mdf", "1024", @"C:\Data\TestDB_log.ldf", "512", "TestUser", "Secret1" };
      return getSQL.Invoke(null, arguments).ToString();
    }

    [Fact]
    public void Scripts_FormatWithTheSevenValues() {
      foreach (string name in s_Scripts) {
        string sql = doGetSQL(name);
        // After formatting, no placeholder brace may remain and no line may start with GO or //.
        Assert.DoesNotContain("{", sql);
        Assert.DoesNotMatch(@"(?m)^(GO|//)", sql);
      }
      // Sizes gain an MB suffix, so 1024 becomes SIZE = 1024MB.
      Assert.Contains(@"FILENAME = N'C:\Data\TestDB.mdf', SIZE = 1024MB", doGetSQL("CreateDB"));
      Assert.Contains(@"FILENAME = N'C:\Data\TestDB_log.ldf', SIZE = 512MB", doGetSQL("CreateDB"));
      Assert.Contains("USE [TestDB]", doGetSQL("CreateUser"));
      Assert.Contains("CREATE LOGIN [TestUser]", doGetSQL("CreateUser"));
    }

    [Fact]
    public void CreateTBL_HasEveryColumnTheRecordsUse() {
      string sql = doGetSQL("CreateTBL");
      Assert.StartsWith("USE [TestDB]", sql);
      FakeConnection connection = new FakeConnection();
      // Fresh records are inserted only to capture each INSERT's table and column list, which the
      // script must define and grant to the login.
      new TBLUser().Insert(connection);
      new TBLUserJunction().Insert(connection);
      foreach (string insert in connection.SQLs) {
        Match match = Regex.Match(insert, @"^INSERT INTO (\w+) \(([^)]*)\)");
        string table = match.Groups[1].Value;
        Assert.Contains("CREATE TABLE dbo." + table + " (", sql);
        Assert.Contains("ON dbo." + table + " TO [TestUser]", sql);
        foreach (string column in match.Groups[2].Value.Split(',')) {
          // A column counts as defined when it starts a line followed by a space and an uppercase
          // type name.
          Assert.Matches(@"(?m)^" + column + " [A-Z]+", sql);
        }
      }
      // Two statements confirm that each Insert sent exactly one INSERT, so the loop covered both
      // tables.
      Assert.Equal(2, connection.SQLs.Count);
    }

    [Fact]
    public void CreateConnectString_UsesMaster() {
      // DataSource joins host and port with a comma, and the catalog is master rather than the
      // database being created.
      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(new INICommonDB().GetDBCreateConnectString("Tests", "db.example", 1433));
      Assert.Equal("db.example,1433", builder.DataSource);
      Assert.Equal("master", builder.InitialCatalog);
      Assert.Equal("Tests", builder.ApplicationName);
    }
  }
}
