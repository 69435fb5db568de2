using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using System.Collections.Generic;

namespace SetCalendar
{
    /// <summary>
    /// 引数処理クラス
    /// </summary>
    public class MyArguments : MyArgumentsBase
    {
        private const string c_CalendarName = "-cn";
        private string m_CalendarName;

        /// <summary>
        /// データ処理対象年（既定値）を指定して下さい
        /// </summary>
        protected override int DefaultYear => UTCDateTime.NowDateTime.DateTime.Year + 1;

        /// <summary>
        /// Calendar名
        /// </summary>
        public string CalendarName => m_CalendarName;

        /// <summary>
        /// 引数定義追加（サブクラス側で実装）
        /// </summary>
        /// <param name="inArgumentDictionary">Key=引数キー（例=-cc、-id、等々＋英小文字必須）,Value=既定値。次はnull,null,空文字列版：displayしない引数,displayする引数,displayしてかつ値が必須の引数</param>
        protected override void AddArguments(Dictionary<string, string> inArgumentDictionary)
        {
            // An empty-string default lets the calendar name be omitted.
            inArgumentDictionary.Add(c_CalendarName, string.Empty);
        }

        /// <summary>
        /// 引数処理クラス
        /// </summary>
        public MyArguments() :base()
        {
            #region CalendarName
            // An empty value is normalized to null so the posted calendar carries no name rather
            // than an empty one.
            m_CalendarName = EXEArguments[c_CalendarName];
            if (string.IsNullOrEmpty(m_CalendarName)) { m_CalendarName = null; } else
            {
                // Check also writes the normalized name back into m_CalendarName; any result other
                // than OK rejects the argument.
                if (Code_CalendarName.Check(m_CalendarName, out m_CalendarName) != Code_CalendarName.CheckResultCode.OK) { throw new EXEArgumentsErrorException(c_InvalidArgument + c_CalendarName); }
            }
            #endregion CalendarName
            #region 固有追加処理。
            // The CSV file is checked here so a missing file fails as an argument error before any
            // request is sent.
            if (!CSVFileInfo.Exists) { throw new EXEArgumentsErrorException("Specified file Not Found:" + CSVFileInfo.FullName); }
            #endregion 固有追加処理。
        }
    }
}
