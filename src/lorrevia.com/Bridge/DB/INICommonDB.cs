namespace lorrevia.com.Bridge.DB {
  using System.Data.SqlClient;
  using lorrevia.com.Bridge.Common;

  /// <summary>
  /// CommonDB.ini: the administrator login used to create databases. Keys DBAdminUser (default
  /// "sa"), DBAdminPassword (default empty) and ConnectionTimeoutSeconds (default 15).
  /// </summary>
  public class INICommonDB {
    public INICommonDB() {
      INIFile ini = new INIFile(new BRGEnvironments("BCL").INIFileFolderPath, "CommonDB.ini", false, false);
      m_DBAdminUser = ini["DBAdminUser"].GetStringSingleValue("sa");
      m_DBAdminPassword = ini["DBAdminPassword"].GetStringSingleValue(string.Empty);
      m_ConnectionTimeoutSeconds = ini["ConnectionTimeoutSeconds"].GetIntSingleValue(15);
    }

    /// <summary>
    /// Connection string to database master of the server with the administrator login, so it
    /// works before the database to create exists.
    /// </summary>
    public string GetDBCreateConnectString(string inAPPName, string inDBFQDN, int inDBPort) {
      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
      builder.DataSource = inDBFQDN + "," + inDBPort;
      builder.ApplicationName = inAPPName;
      builder.InitialCatalog = "master";
      builder.ConnectTimeout = m_ConnectionTimeoutSeconds;
      builder.UserID = m_DBAdminUser;
      builder.Password = m_DBAdminPassword;
      return builder.ConnectionString;
    }

    private string m_DBAdminUser;
    private string m_DBAdminPassword;
    private int m_ConnectionTimeoutSeconds;
  }
}
