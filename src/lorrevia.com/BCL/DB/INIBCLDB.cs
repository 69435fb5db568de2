using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
    /// <summary>
    /// BCLDB.ini で定義するBCLデータベースの接続設定（キーはプロパティ名、初回アクセス時に一度だけ読む）
    /// </summary>
    public static class INIBCLDB
    {
        static INIBCLDB()
        {
            INIFile ini = new INIFile(new BRGEnvironments("BCL").INIFileFolderPath, "BCLDB.ini", false, false);
            DBFQDN = ini[nameof(DBFQDN)].GetStringSingleValue("localhost");
            DBPort = ini[nameof(DBPort)].GetIntSingleValue(1433);
            DBName = ini[nameof(DBName)].GetStringSingleValue("BCL");
            ConnectionTimeoutSeconds = ini[nameof(ConnectionTimeoutSeconds)].GetIntSingleValue(15);
            MaxPoolSize = ini[nameof(MaxPoolSize)].GetIntSingleValue(100);
            DBUser = ini[nameof(DBUser)].GetStringSingleValue("BCLUser");
            // No usable default exists for the password: CreateUser.sql gives the login whatever is here.
            DBPassword = ini[nameof(DBPassword)].GetStringSingleValue(string.Empty);
            CommandTimeoutSeconds = ini[nameof(CommandTimeoutSeconds)].GetIntSingleValue(30);
        }

        /// <summary>
        /// SQL Server のホスト名、既定値localhost
        /// </summary>
        public static string DBFQDN { get; private set; }

        /// <summary>
        /// SQL Server のポート、既定値1433
        /// </summary>
        public static int DBPort { get; private set; }

        /// <summary>
        /// データベース名（.mdf/_log.ldf のファイル名にもなる）、既定値BCL
        /// </summary>
        public static string DBName { get; private set; }

        /// <summary>
        /// 接続タイムアウト（秒）、既定値15
        /// </summary>
        public static int ConnectionTimeoutSeconds { get; private set; }

        /// <summary>
        /// 接続プールの最大数、既定値100
        /// </summary>
        public static int MaxPoolSize { get; private set; }

        /// <summary>
        /// アプリケーションのSQLログイン名（CreateUser.sql が作成する）、既定値BCLUser
        /// </summary>
        public static string DBUser { get; private set; }

        /// <summary>
        /// そのパスワード、既定値なし（空）
        /// </summary>
        public static string DBPassword { get; private set; }

        /// <summary>
        /// コマンドタイムアウト（秒）、既定値30
        /// </summary>
        public static int CommandTimeoutSeconds { get; private set; }
    }
}
