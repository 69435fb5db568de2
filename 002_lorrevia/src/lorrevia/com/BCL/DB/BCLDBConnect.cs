namespace lorrevia.com.BCL.DB {
    using lorrevia.com.Bridge.DB;
    using System;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Connection to the billing database. Name, pool, credentials and timeouts always come from
    /// INIBCLDB; only the host and port can be overridden.
    /// </summary>
    public class BCLDBConnect : DBConnectionSQL {
        public BCLDBConnect(string inAPPName)
            : base(inAPPName, INIBCLDB.DBFQDN, INIBCLDB.DBPort.ToString(), INIBCLDB.DBName, INIBCLDB.ConnectionTimeoutSeconds, INIBCLDB.MaxPoolSize, INIBCLDB.DBUser, INIBCLDB.DBPassword) {
            this.CommandTimeout = INIBCLDB.CommandTimeoutSeconds;
        }

        public BCLDBConnect(string inAPPName, string inDBFQDN, int inDBPort)
            : base(inAPPName, inDBFQDN, inDBPort.ToString(), INIBCLDB.DBName, INIBCLDB.ConnectionTimeoutSeconds, INIBCLDB.MaxPoolSize, INIBCLDB.DBUser, INIBCLDB.DBPassword) {
            this.CommandTimeout = INIBCLDB.CommandTimeoutSeconds;
        }
    }

    /// <summary>
    /// Creates the billing database, its login user and its tables from SQL scripts embedded in the
    /// assembly.
    /// </summary>
    public class BCLDBCreateClass {
        private static int s_DBSizeMB = 1024;

        public static int DBSizeMB {
            get {
                return s_DBSizeMB;
            }
            set {
                s_DBSizeMB = value;
            }
        }

        private static int s_DBLogSizeMB = 512;

        public static int DBLosSizeMB {
            get {
                return s_DBLogSizeMB;
            }
            set {
                s_DBLogSizeMB = value;
            }
        }

        public static void CreateDB(string inFolderPath) {
            string v_DBPath = System.IO.Path.Combine(inFolderPath, INIBCLDB.DBName + ".mdf");
            string v_DBLogPath = System.IO.Path.Combine(inFolderPath, INIBCLDB.DBName + "_log.ldf");
            // All three scripts get the same seven format arguments, so {0} to {6} mean the same
            // thing in every script.
            System.Text.StringBuilder v_DBSQL = GetSQL("lorrevia.com.BCL.DB.CreateDB.sql", INIBCLDB.DBName, v_DBPath, DBSizeMB.ToString(), v_DBLogPath, DBLosSizeMB.ToString(), INIBCLDB.DBUser, INIBCLDB.DBPassword);
            System.Text.StringBuilder v_UserSQL = GetSQL("lorrevia.com.BCL.DB.CreateUser.sql", INIBCLDB.DBName, v_DBPath, DBSizeMB.ToString(), v_DBLogPath, DBLosSizeMB.ToString(), INIBCLDB.DBUser, INIBCLDB.DBPassword);
            System.Text.StringBuilder v_TBLSQL = GetSQL("lorrevia.com.BCL.DB.CreateTBL.sql", INIBCLDB.DBName, v_DBPath, DBSizeMB.ToString(), v_DBLogPath, DBLosSizeMB.ToString(), INIBCLDB.DBUser, INIBCLDB.DBPassword);
            Bridge.DB.INICommonDB v_INICommonDB = new Bridge.DB.INICommonDB();
            // The scripts run in order on one connection: database, then user, then tables,
            // because each step depends on the one before it.
            using (var v_Con = new System.Data.SqlClient.SqlConnection(v_INICommonDB.GetDBCreateConnectString(nameof(BCLDBCreateClass), INIBCLDB.DBFQDN, INIBCLDB.DBPort))) {
                v_Con.Open();
                using (var v_Com = new System.Data.SqlClient.SqlCommand(v_DBSQL.ToString(), v_Con)) {
                    v_Com.ExecuteNonQuery();
                }
                using (var v_Com = new System.Data.SqlClient.SqlCommand(v_UserSQL.ToString(), v_Con)) {
                    v_Com.ExecuteNonQuery();
                }
                using (var v_Com = new System.Data.SqlClient.SqlCommand(v_TBLSQL.ToString(), v_Con)) {
                    v_Com.ExecuteNonQuery();
                }
            }
        }

        private static System.Text.StringBuilder GetSQL(string inResource, string inDBName, string inDBPath, string inDBSize, string inLogPath, string inLogSize, string inUserName, string inPassword) {
            System.Text.StringBuilder v_Return = new System.Text.StringBuilder();
            // The embedded scripts are read as Shift_JIS, so they must be saved in that encoding.
            using (Bridge.Common.TextReader v_TextReader = new Bridge.Common.TextReader(System.Reflection.Assembly.GetExecutingAssembly(), inResource, Bridge.Common.TextEncode.Shift_JIS)) {
                while (v_TextReader.Read()) {
                    string v_Line = v_TextReader.Line.Trim();
                    if (CheckSql(v_Line)) {
                        // Every kept line goes through string.Format, so literal braces in a
                        // script must be doubled or the call throws.
                        v_Return.Append(string.Format(v_Line, inDBName, inDBPath, inDBSize, inLogPath, inLogSize, inUserName, inPassword) + Environment.NewLine);
                    }
                }
            }
            return v_Return;
        }

        private static bool CheckSql(string inSQL) {
            if (inSQL.Length == 0) {
                return false;
            }
            // GO is a client-side batch separator that SqlCommand cannot run; dropping it sends
            // the whole script as a single batch.
            if (inSQL == "GO") {
                return false;
            }
            if (inSQL.StartsWith("//")) {
                return false;
            }
            return true;
        }
    }
}
