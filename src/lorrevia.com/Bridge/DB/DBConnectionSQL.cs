/*
 * Wraps one SqlConnection built from separate server, database and login values. Each command
 * first opens the connection if it is closed and runs with CommandTimeout. The connection then
 * stays open across calls until Dispose. ExecuteQuery copies every row into a dictionary of column
 * name to value before its reader closes, so the returned rows can be used after the connection is
 * gone.
 */
namespace lorrevia.com.Bridge.DB {
  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.SqlClient;

  /// <summary>
  /// A SQL Server connection (SQL Server login). It is opened by the first command and closed by
  /// Dispose.
  /// </summary>
  public class DBConnectionSQL : DBConnectionBase, IDisposable {
    /// <param name="inAPPName">application name recorded in the connection</param>
    /// <param name="inDBPort">port as text, e.g. "1433"</param>
    public DBConnectionSQL(string inAPPName, string inDBFQDN, string inDBPort, string inDBName, int inConnectionTimeoutSeconds, int inMaxPoolSize, string inDBUser, string inDBPassword) {
      SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
      // SQL Server takes the port after a comma in the data source, for example "server,1433".
      builder.DataSource = inDBFQDN + "," + inDBPort;
      builder.ApplicationName = inAPPName;
      builder.InitialCatalog = inDBName;
      // ConnectTimeout is in seconds. MaxPoolSize caps the pooled connections that share this
      // connection string.
      builder.ConnectTimeout = inConnectionTimeoutSeconds;
      builder.MaxPoolSize = inMaxPoolSize;
      builder.UserID = inDBUser;
      builder.Password = inDBPassword;
      m_Connection = new SqlConnection(builder.ConnectionString);
    }

    /// <summary>
    /// Seconds each command may run (30 like SqlCommand unless set).
    /// </summary>
    public int CommandTimeout { get; set; } = 30;

    public override int ExecuteNonQuery(string inSQL) {
      using (SqlCommand command = doCreateCommand(inSQL)) {
        // Returns the number of rows affected, as reported by SQL Server.
        return command.ExecuteNonQuery();
      }
    }

    public override List<DBReaderBase> ExecuteQuery(string inSQL, Dictionary<string, object> inParameters) {
      List<DBReaderBase> rows = new List<DBReaderBase>();
      using (SqlCommand command = doCreateCommand(inSQL)) {
        // Each key is added as given, so it must match the parameter name in the SQL text. The
        // dictionary must not be null.
        foreach (KeyValuePair<string, object> parameter in inParameters) {
          command.Parameters.Add(new SqlParameter(parameter.Key, parameter.Value));
        }
        using (SqlDataReader reader = command.ExecuteReader()) {
          while (reader.Read()) {
            Dictionary<string, object> values = new Dictionary<string, object>();
            for (int i = 0; i < reader.FieldCount; i++) {
              // A database NULL is stored as DBNull.Value. When two columns share a name, the
              // later one overwrites the earlier.
              values[reader.GetName(i)] = reader.GetValue(i);
            }
            rows.Add(new DBReaderBase(values));
          }
        }
      }
      return rows;
    }

    public void Dispose() {
      m_Connection.Dispose();
    }

    private SqlCommand doCreateCommand(string inSQL) {
      // Only a Closed connection is opened here, so an open connection is reused and never opened
      // twice.
      if (m_Connection.State == ConnectionState.Closed) {
        m_Connection.Open();
      }
      SqlCommand command = new SqlCommand(inSQL, m_Connection);
      command.CommandTimeout = CommandTimeout;
      return command;
    }

    private SqlConnection m_Connection;
  }
}
