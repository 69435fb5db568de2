/*
 * Creates the BCL database from three SQL scripts embedded in the assembly. Each Shift_JIS script
 * is loaded, its blank, GO and // lines are dropped, and its placeholders are filled from INI
 * values, file paths and the static size settings. The scripts then run in order on one
 * connection: database, then user, then tables. DBSizeMB and DBLogSizeMB must be set before
 * CreateDB for them to take effect.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.DB;
using System.IO;
using System.Reflection;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
	/// データベースの作成用
	/// </summary>
    public class BCLDBCreateClass
    {
        /// <summary>
        /// This is a shared static value read when CreateDB runs, so changing it affects every
        /// later call.
        /// </summary>
        private static int s_DBSizeMB = 1024;

        /// <summary>
		/// データファイルの初期の使用量（MB）
		/// </summary>
        public static int DBSizeMB { get { return s_DBSizeMB; } set { s_DBSizeMB = value; } }

        private static int s_DBLogSizeMB = 512;

        /// <summary>
		/// ログファイルの初期の使用量（MB）
		/// </summary>
        public static int DBLogSizeMB { get { return s_DBLogSizeMB; } set { s_DBLogSizeMB = value; } }

        /// <summary>
		/// データベースファイル、ログファイル、ファイルグループ、テーブルを作成する
		/// </summary>
		/// <param name="inFolderPath">格納するローカルフォルダのパス名</param>
        public static void CreateDB(string inFolderPath)
        {
            // Example: the folder D:\Data and the database name BCL give D:\Data\BCL.mdf and
            // D:\Data\BCL_log.ldf.
            string dbPath = Path.Combine(inFolderPath, INIBCLDB.DBName + ".mdf");
            string logPath = Path.Combine(inFolderPath, INIBCLDB.DBName + "_log.ldf");

            // Every script gets the same arguments in the same order: {0} database name, {1} data
            // path, {2} data size, {3} log path, {4} log size, {5} user and {6} password. Each
            // script uses whichever of them it needs.
            StringBuilder sqlCreateDB = GetSQL("lorrevia.com.BCL.DB.CreateDB.sql", INIBCLDB.DBName, dbPath, s_DBSizeMB.ToString(), logPath, s_DBLogSizeMB.ToString(), INIBCLDB.DBUser, INIBCLDB.DBPassword);
            StringBuilder sqlCreateUser = GetSQL("lorrevia.com.BCL.DB.CreateUser.sql", INIBCLDB.DBName, dbPath, s_DBSizeMB.ToString(), logPath, s_DBLogSizeMB.ToString(), INIBCLDB.DBUser, INIBCLDB.DBPassword);
            StringBuilder sqlCreateTBL = GetSQL("lorrevia.com.BCL.DB.CreateTBL.sql", INIBCLDB.DBName, dbPath, s_DBSizeMB.ToString(), logPath, s_DBLogSizeMB.ToString(), INIBCLDB.DBUser, INIBCLDB.DBPassword);

            INICommonDB dbCommon = new INICommonDB();//別接続文字列可能性あり
            // The connection string comes from INICommonDB for the BCL host and port, not from the
            // BCL login settings.
            string conStr = dbCommon.GetDBCreateConnectString("BCLDBCreateClass", INIBCLDB.DBFQDN, INIBCLDB.DBPort);
            using (SqlConnection con = new SqlConnection(conStr))
            {
                con.Open();
                // The scripts run in this order, and a failure in one throws and skips the ones
                // after it.
                SqlCommand cmdCreateDB = new SqlCommand(sqlCreateDB.ToString(), con);
                cmdCreateDB.ExecuteNonQuery();

                SqlCommand cmdCreateUser = new SqlCommand(sqlCreateUser.ToString(), con);
                cmdCreateUser.ExecuteNonQuery();

                SqlCommand cmdCreateTBL = new SqlCommand(sqlCreateTBL.ToString(), con);
                cmdCreateTBL.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 埋め込みリソースのSQLを読み込み、値を埋め込む
        /// </summary>
        /// <param name="inResource"></param>
        /// <param name="inDBName"></param>
        /// <param name="inDBPath"></param>
        /// <param name="inDBSize"></param>
        /// <param name="inLogPath"></param>
        /// <param name="inLogSize"></param>
        /// <param name="inUserName"></param>
        /// <param name="inPassword"></param>
        /// <returns></returns>
        private static StringBuilder GetSQL(string inResource, string inDBName, string inDBPath, string inDBSize, string inLogPath, string inLogSize, string inUserName, string inPassword)
        {
            StringBuilder sb = new StringBuilder();
            using (lorrevia.com.Bridge.Common.TextReader reader = new lorrevia.com.Bridge.Common.TextReader(Assembly.GetExecutingAssembly(), inResource, TextEncode.Shift_JIS))
            {
                while (reader.Read())
                {
                    string line = reader.Line.Trim();
                    if (CheckSql(line))
                    {
                    // Because of string.Format, any literal brace in a script line must be written
                    // doubled, as {{ or }}, or Format throws FormatException.
                    sb.Append(string.Format(line, inDBName, inDBPath, inDBSize, inLogPath, inLogSize, inUserName, inPassword) + Environment.NewLine);
                    }
                }
            }
            return sb;
        }

        /// <summary>
        /// 実行対象のSQL行か判定する
        /// </summary>
        /// <param name="inSQL"></param>
        /// <returns></returns>
        private static bool CheckSql(string inSQL)
        {
            if (inSQL.Length == 0) { return false; }
            // GO is matched only in upper case and only when it is alone on its trimmed line. With
            // the GO lines removed, each script reaches the server as a single batch. Lines
            // starting with -- are kept and sent.
            if (inSQL == "GO") { return false; }
            if (inSQL.StartsWith("//")) { return false; }

            return true;
        }
    }
}
