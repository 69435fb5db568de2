/*
 * Parses and validates the command-line options into read-only settings for the download run. The
 * constructor first checks the INI settings and builds defaults: the owner code from the INI, the
 * day before today, a Desktop folder pattern and a file name pattern. It then reads every option
 * through EXEArguments and throws ErrorException naming the first invalid option. Folder and file
 * patterns are expanded in two stages: owner, node and date at construction, then instance ID and
 * monitor type for each output through GetFolderPath and GetFileName. The encoding and file mode
 * codes are also mapped to the .NET values the writers need.
 */
using System;
using System.Collections.Generic;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;

namespace StatsDownload
{
    /// <summary>
    /// 起動パラメータ情報クラス
    /// </summary>
    public class Exec1Arguments
    {
        private Exec1 m_Exec1;

        /// <summary>
        /// Placeholders allowed in -fp and -fn. The first two and %YYYYMMDD% are replaced once in
        /// the constructor; %InstanceID% and %MonitorType% are replaced for each output.
        /// </summary>
        private const string c_ReplaceKeyword_OwnerCD = "%OwnerCD%";
        private const string c_ReplaceKeyword_NodeCD = "%NodeCD%";
        private const string c_ReplaceKeyword_InstanceID = "%InstanceID%";
        private const string c_ReplaceKeyword_YYYYMMDD = "%YYYYMMDD%";
        private const string c_ReplaceKeyword_MonitorType = "%MonitorType%";

        private string m_OwnerCD;
        private string m_NodeCD;
        private bool m_Unknown;
        private RecordStyleCode m_RecordStyle;
        private bool m_WriteHeader;
        private LanguageCode m_Language;
        private FileEncodingCode m_FileEncoding;
        private FileModeCode m_FileMode;

        /// <summary>
        /// OwnerCD(URI)
        /// </summary>
        public string OwnerCD_URI { get; private set; }
        /// <summary>
        /// OwnerCD
        /// </summary>
        public string OwnerCD { get { return m_OwnerCD; } }
        /// <summary>
        /// NodeCD
        /// </summary>
        public string NodeCD { get { return m_NodeCD; } }
        /// <summary>
        /// Unknown
        /// </summary>
        public bool Unknown { get { return m_Unknown; } }
        /// <summary>
        /// YYYYMMDD
        /// </summary>
        public string YYYYMMDD { get; private set; }
        /// <summary>
        /// DataType
        /// </summary>
        public DataTypeCode DataType { get; private set; }
        /// <summary>
        /// RecordStyle
        /// </summary>
        public RecordStyleCode RecordStyle { get { return m_RecordStyle; } }
        /// <summary>
        /// レコードヘッダ出力有無
        /// </summary>
        public bool WriteHeader { get { return m_WriteHeader; } }
        /// <summary>
        /// Language
        /// </summary>
        public LanguageCode Language { get { return m_Language; } }
        /// <summary>
        /// FileEncoding
        /// </summary>
        public FileEncodingCode FileEncoding { get { return m_FileEncoding; } }
        /// <summary>
        /// FileEncoding(Encoding値)
        /// </summary>
        public System.Text.Encoding TextEncoding
        {
            get
            {
                // Any code other than UTF8 selects Shift_JIS.
                if (this.FileEncoding == FileEncodingCode.UTF8)
                {
                    return System.Text.Encoding.UTF8;
                }
                else
                {
                    return TextEncode.Shift_JIS;
                }
            }
        }
        /// <summary>
        /// FileMode
        /// </summary>
        public FileModeCode FileMode { get { return m_FileMode; } }
        /// <summary>
        /// FileMode(FileMode値)
        /// </summary>
        public System.IO.FileMode TextMode
        {
            get
            {
                // Any code other than Create selects Append, which is also the default for -fm.
                if (this.FileMode == FileModeCode.Create)
                {
                    return System.IO.FileMode.Create;
                }
                else
                {
                    return System.IO.FileMode.Append;
                }
            }
        }
         /// <summary>
        /// FolderPath(%～%はReplace対象)
        /// </summary>
        public string FolderPath { get; private set; }
        /// <summary>
        /// FileName(%～%はReplace対象)
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// 完了メッセージ用の文字列
        /// </summary>
        public string CompleteMessage
        {
            get
            {
                // FolderPath here already has the owner, node and date filled in, but %InstanceID%
                // and %MonitorType% may still appear unexpanded.
                return m_OwnerCD + "/" + m_NodeCD + "/" + this.YYYYMMDD + "/" + this.FolderPath;
            }
        }

        /// <summary>
        /// コンストラクタ(コマンド引数で初期化)
        /// </summary>
        /// <param name="inExec1"></param>
        public Exec1Arguments(Exec1 inExec1)
        {
            // The INI settings are checked right after this, before any default is read from them.
            m_Exec1 = inExec1;

            // INI情報のチェック
            Exec1.INIRelayENV.CheckSetting2Throw();

            // EXEArguments呼び出し用の引数定義
            string[] tArgNames = new string[]
            {
                "-o",
                "-n",
                "-uk",
                "-d",
                "-r",
                "-h",
                "-l",
                "-fe",
                "-fp",
                "-fn",
                "-fm"
            };
            // Defaults line up by position with tArgNames. An option missing from the command line
            // takes the entry at the same index; for example, -d falls back to the day before
            // today.
            string[] tArgDefaults = new string[]
            {
                /* OwnerCD       */ Exec1.INIRelayENV.PrimaryOwnerCD,
                /* NodeCD        */ string.Empty,
                /* Unknown       */ bool.FalseString,
                /* YYYYMMDD      */ this.doGetDefaultYYYYMMDD(),
                /* RecordStyle   */ RecordStyleCode.Standard.ToString(),
                /* WriteHeader   */ bool.FalseString,
                /* Language      */ LanguageCode.en.ToString(),
                /* FileEncoding  */ FileEncodingCode.UTF8.ToString(),
                /* FolderPath    */ this.doGetDefaultFolderPath(),
                /* FileName      */ this.doGetDefaultFileName(),
                /* FileMode      */ FileModeCode.Append.ToString()
            };

            // EXEArguments取得
            EXEArguments tEXEArguments = new EXEArguments(tArgNames, tArgDefaults);

            // OwnerCD情報チェック
            if (Code_OwnerCD.Check_All(tEXEArguments["-o"], out m_OwnerCD) != Code_OwnerCD.CheckResultCode.OK)
            {
                throw new ErrorException("Invalid argument -o");
            }
            // The cd@ form addresses the owner by code in doGetJsonOwner; owner ABC becomes
            // cd@ABC.
            this.OwnerCD_URI = "cd@" + this.OwnerCD;

            // NodeCD情報チェック
            if (Code_NodeCD.Check(tEXEArguments["-n"], out m_NodeCD) != Code_NodeCD.CheckResultCode.OK)
            {
                throw new ErrorException("Invalid argument -n");
            }

            // Unknown
            if (!bool.TryParse(tEXEArguments["-uk"], out m_Unknown))
            {
                // -uk must be text that bool.TryParse accepts, such as true or False; anything
                // else is rejected.
                throw new ErrorException("Invalid argument -uk");
            }

            // YYYYMMDDチェック
            this.doCheckYYYYMMDD(tEXEArguments["-d"]);

            // RecordStyle
            if (!EnumMethod.TryParse(tEXEArguments["-r"], true, out m_RecordStyle))
            {
                // Enum options are parsed ignoring case, so -r standard matches Standard.
                throw new ErrorException("Invalid argument -r");
            }

            // WriteHeader
            if (!bool.TryParse(tEXEArguments["-h"], out m_WriteHeader))
            {
                throw new ErrorException("Invalid argument -h");
            }

            // Language
            if (!EnumMethod.TryParse(tEXEArguments["-l"], true, out m_Language))
            {
                throw new ErrorException("Invalid argument -l");
            }

            // FileEncoding
            if (!EnumMethod.TryParse(tEXEArguments["-fe"], true, out m_FileEncoding))
            {
                throw new ErrorException("Invalid argument -fe");
            }

            // FileMode
            if (!EnumMethod.TryParse(tEXEArguments["-fm"], true, out m_FileMode))
            {
                throw new ErrorException("Invalid argument -fm");
            }

            // FolderPathチェック
            this.FolderPath = doReplaceKeyword(tEXEArguments["-fp"]);
            // The path is expanded with a dummy all-zero instance ID and CPUBusy only to test its
            // syntax: GetFullPath throws on a path that holds a character a path may not hold.
            try
            {
                System.IO.Path.GetFullPath(this.GetFolderPath(string.Empty, MonitorTypeCode.CPUBusy));
            }
            catch (Exception)
            {
                throw new ErrorException("Invalid argument -fp");
            }

            // FileNameチェック
            this.FileName = doReplaceKeyword(tEXEArguments["-fn"]);
            // Same probe as for the folder: a character that a file name may not hold rejects -fn.
            try
            {
                // A name holding a path separator or any other invalid file name character is
                // rejected. Any exception during the check maps to the same -fn error.
                if (this.GetFileName(string.Empty, MonitorTypeCode.CPUBusy).IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
                {
                    throw new ErrorException("Invalid argument -fn");
                }
            }
            catch (Exception)
            {
                throw new ErrorException("Invalid argument -fn");
            }
        }

        /// <summary>
        /// 今日から１日前を取得(YYYYMMDD)
        /// </summary>
        /// <returns></returns>
        string doGetDefaultYYYYMMDD()
        {
            // Takes the local time one day back and formats that date through
            // UTCDateTime.SaveDate, giving the default -d value.
            UTCDateTime tUTCDateTime = new UTCDateTime(UTCDateTime.NowLocalDateTime.DateTime.AddDays(-1));
            return tUTCDateTime.SaveDate;
        }

        /// <summary>
        /// フォルダ名のデフォルト取得
        /// </summary>
        /// <returns></returns>
        string doGetDefaultFolderPath()
        {
            // The default folder is the Desktop, with one subfolder per date and below it one per
            // owner code.
            return System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Desktop), 
                c_ReplaceKeyword_YYYYMMDD, 
                c_ReplaceKeyword_OwnerCD);
        }

        /// <summary>
        /// ファイル名のデフォルト取得
        /// </summary>
        /// <returns></returns>
        string doGetDefaultFileName()
        {
            // The default name gives one file per node, instance and monitor type. Node N1,
            // instance abc and EndPoint_HTTP give N1_abc_Http.csv.
            return c_ReplaceKeyword_NodeCD
                + "_" + c_ReplaceKeyword_InstanceID
                + "_" + c_ReplaceKeyword_MonitorType + ".csv";
        }
        /// <summary>
        /// YYYYMMDD情報チェック
        /// </summary>
        /// <param name="inYYYYMMDD"></param>
        private void doCheckYYYYMMDD(string inYYYYMMDD)
        {
            // The value must be exactly eight digits before any date parsing is tried.
            if (inYYYYMMDD.Length != 8)
            {
                throw new ErrorException("Invalid argument -d");
            }
            if (!CheckMethod.IsSuji(inYYYYMMDD))
            {
                throw new ErrorException("Invalid argument -d");
            }

            string tDayStr;
            // A day part of 00 is checked as day 01 of the same month and sets DataType to Date.
            // Any other day is checked as given and sets Hour. So YYYYMM00 validates YYYYMM01.
            if (inYYYYMMDD.EndsWith("00"))
            {
                tDayStr = inYYYYMMDD.Substring(0, 6) + "01";
                this.DataType = DataTypeCode.Date;
            }
            else
            {
                tDayStr = inYYYYMMDD;
                this.DataType = DataTypeCode.Hour;
            }
            UTCDateTime tDay;
            // TryParse rejects impossible dates, such as month 13 or day 32, which pass the digit
            // check.
            if (!UTCDateTime.TryParse(tDayStr, true, out tDay))
            {
                throw new ErrorException("Invalid argument -d");
            }

            // The original value is kept, including a trailing 00, because it goes into request
            // URLs and into %YYYYMMDD%.
            this.YYYYMMDD = inYYYYMMDD;
        }

        /// <summary>
        /// FolderPathの%InstanceID%%MonitorType%を置換
        /// </summary>
        /// <param name="inInstanceID"></param>
        /// <param name="inMonitorType"></param>
        /// <returns></returns>
        public string GetFolderPath(string inInstanceID, MonitorTypeCode inMonitorType)
        {
            // Fills the per-output placeholders into the pattern that was already expanded at
            // construction.
            return this.doReplaceKeyword(this.FolderPath, inInstanceID, inMonitorType);
        }
        /// <summary>
        /// FileNameの%InstanceID%%MonitorType%を置換
        /// </summary>
        /// <param name="inInstanceID"></param>
        /// <param name="inMonitorType"></param>
        /// <returns></returns>
        public string GetFileName(string inInstanceID, MonitorTypeCode inMonitorType)
        {
            return this.doReplaceKeyword(this.FileName, inInstanceID, inMonitorType);
        }

        /// <summary>
        /// Replaceキーワードを置換
        /// </summary>
        /// <param name="inString"></param>
        /// <returns></returns>
        string doReplaceKeyword(string inString)
        {
            Dictionary<string, string> tReplaceKeys = new Dictionary<string, string>();
            // Only these three tokens are replaced at this stage; %InstanceID% and %MonitorType%
            // pass through for the later per-output step.
            tReplaceKeys.Add(c_ReplaceKeyword_OwnerCD, this.OwnerCD);
            tReplaceKeys.Add(c_ReplaceKeyword_NodeCD, this.NodeCD);
            tReplaceKeys.Add(c_ReplaceKeyword_YYYYMMDD, this.YYYYMMDD);

            return ConvertMethod.StringReplace(inString, tReplaceKeys, true);
        }

        /// <summary>
        /// Replaceキーワードを置換
        /// </summary>
        /// <param name="inString"></param>
        /// <param name="inInstanceID"></param>
        /// <param name="inMonitorType"></param>
        /// <returns></returns>
        string doReplaceKeyword(string inString, string inInstanceID, MonitorTypeCode inMonitorType)
        {
            Dictionary<string, string> tReplaceKeys = new Dictionary<string, string>();

            // A null or empty instance ID still gets a fixed value, so %InstanceID% is always
            // replaced. The constructor's syntax probes depend on this.
            if ((inInstanceID == null) || (inInstanceID == string.Empty))
            {
                tReplaceKeys.Add(c_ReplaceKeyword_InstanceID, "00000000000000000000000000000000");
            }
            else
            {
                tReplaceKeys.Add(c_ReplaceKeyword_InstanceID, inInstanceID);
            }

            // The three endpoint types map to short names. Every other monitor type uses its enum
            // name; for example, CPUBusy stays CPUBusy.
            if (inMonitorType == MonitorTypeCode.EndPoint_HTTP)
            {
                tReplaceKeys.Add(c_ReplaceKeyword_MonitorType, "Http");
            }
            else if (inMonitorType == MonitorTypeCode.EndPoint_Ping)
            {
                tReplaceKeys.Add(c_ReplaceKeyword_MonitorType, "Ping");
            }
            else if (inMonitorType == MonitorTypeCode.EndPoint_TCPPort)
            {
                tReplaceKeys.Add(c_ReplaceKeyword_MonitorType, "TCPPort");
            }
            else
            {
                tReplaceKeys.Add(c_ReplaceKeyword_MonitorType, inMonitorType.ToString());
            }

            return ConvertMethod.StringReplace(inString, tReplaceKeys, true);
        }
    }
}
