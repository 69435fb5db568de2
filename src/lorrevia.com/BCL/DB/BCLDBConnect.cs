/*
 * Opens SQL Server connections for BCL, taking the database, credentials, pool size and timeouts
 * from INIBCLDB.
 */
using lorrevia.com.Bridge.DB;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// BCL用DBコネクション定義 
    /// </summary>
    public class BCLDBConnect : DBConnectionSQL 
    {
        /// <summary>
		/// INIファイルで定義したDBに接続
		/// </summary>
		/// <param name="inAPPName">接続時に記録するアプリケーション名</param>
        public BCLDBConnect(string inAPPName) : base(inAPPName, INIBCLDB.DBFQDN, INIBCLDB.DBPort.ToString(), INIBCLDB.DBName, INIBCLDB.ConnectionTimeoutSeconds, INIBCLDB.MaxPoolSize, INIBCLDB.DBUser, INIBCLDB.DBPassword)
        {
            // The command timeout is set after the base constructor, because the base call
            // receives only the connection timeout.
            CommandTimeout = INIBCLDB.CommandTimeoutSeconds;

        }

        /// <summary>
		/// 指定したDBに接続
		/// </summary>
		/// <param name="inAPPName">接続時に記録するアプリケーション名</param>
		/// <param name="inDBFQDN">アクセスするDBのFQDN</param>
		/// <param name="inDBPort">DBポート</param>
        public BCLDBConnect(string inAPPName, string inDBFQDN, int inDBPort) : base(inAPPName, inDBFQDN, inDBPort.ToString(), INIBCLDB.DBName, INIBCLDB.ConnectionTimeoutSeconds, INIBCLDB.MaxPoolSize, INIBCLDB.DBUser, INIBCLDB.DBPassword)
        {
            // This overload takes only the host and port from the caller; the database, user,
            // password, pool size and timeouts still come from INIBCLDB.
            CommandTimeout = INIBCLDB.CommandTimeoutSeconds;

        }


    }
}
