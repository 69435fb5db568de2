/*
 * Builds the header row of column names for one monitor type, in English or Japanese. The prefix
 * names are chosen by the record style, Standard or Simple. They are joined with that monitor
 * type's data names and split at commas, so each name becomes one CSV column. The names are
 * written in the same order in which RecordData fills its columns for the same style and monitor
 * type.
 */
using System.Collections.Generic;

using lorrevia.com.UCS.Json;

namespace StatsDownload
{
    /// <summary>
    /// レコードヘッダ情報クラス(列名)
    /// </summary>
    public class RecordHeader : RecordBase
    {
        /// <summary>
        /// プレフィックス列名(英語, 日本語)
        /// </summary>
        private static readonly string[] s_StandardTitles = new string[]
        {
            "OwnerCD,OwnerID,NodeCD,NodeID,InstanceID,InstanceName,MonitorType,Date,Time,DataType",
            "オーナーCD,オーナーID,ノードCD,ノードID,インスタンスID,インスタンス名,監視種類,日付,時刻,データ種別"
        };
        /// <summary>
        /// The four Simple prefix names match the four Simple prefix columns that RecordData
        /// writes, with date and time together in one DateTime column.
        /// </summary>
        private static readonly string[] s_SimpleTitles = new string[]
        {
            "NodeCD,InstanceName,MonitorType,DateTime",
            "ノードCD,インスタンス名,監視種類,日時"
        };

        /// <summary>
        /// 監視種類毎のデータ列名(英語, 日本語)
        /// </summary>
        private static readonly Dictionary<MonitorTypeCode, string[]> s_DataTitles = new Dictionary<MonitorTypeCode, string[]>
        {
            { MonitorTypeCode.CPUBusy, new string[] { "Busy(%),User(%),System(%),IOWait(%)", "使用率(%),ユーザー(%),システム(%),I/O待ち(%)" } },
            { MonitorTypeCode.PhysicalMemory, new string[] { "Total(MB),Used(MB),Used(%)", "総容量(MB),使用量(MB),使用率(%)" } },
            { MonitorTypeCode.VirtualMemory, new string[] { "Total(MB),Used(MB),Used(%)", "総容量(MB),使用量(MB),使用率(%)" } },
            { MonitorTypeCode.DiskBusy, new string[] { "Busy(%),Read(KB/s),Write(KB/s),Queue", "使用率(%),読込(KB/s),書込(KB/s),待ち行列" } },
            { MonitorTypeCode.DiskSpace, new string[] { "Total(MB),Used(MB),Free(MB),Used(%)", "総容量(MB),使用量(MB),空き容量(MB),使用率(%)" } },
            { MonitorTypeCode.Network, new string[] { "Received(KB/s),Sent(KB/s),Total(KB/s),ReceivedPackets(/s),SentPackets(/s),Errors(/s),Discards(/s)",
                "受信(KB/s),送信(KB/s),合計(KB/s),受信パケット(/s),送信パケット(/s),エラー(/s),破棄(/s)" } },
            { MonitorTypeCode.DBSpace, new string[] { "DataTotal(MB),DataUsed(MB),DataFree(MB),DataUsed(%),LogTotal(MB),LogUsed(MB),LogFree(MB),LogUsed(%)",
                "データ総容量(MB),データ使用量(MB),データ空き容量(MB),データ使用率(%),ログ総容量(MB),ログ使用量(MB),ログ空き容量(MB),ログ使用率(%)" } },
            { MonitorTypeCode.DBQuery, new string[] { "Queries(/s),Response(ms),Rows,Connections,Sessions,Locks,Success(%)",
                "クエリ数(/s),応答時間(ms),行数,接続数,セッション数,ロック数,成功率(%)" } },
            { MonitorTypeCode.EndPoint_HTTP, new string[] { "Response(ms),MaxResponse(ms),MinResponse(ms),Checks,Failures,Success(%)", "応答時間(ms),最大応答時間(ms),最小応答時間(ms),確認回数,失敗回数,成功率(%)" } },
            { MonitorTypeCode.EndPoint_Ping, new string[] { "Response(ms),MaxResponse(ms),MinResponse(ms),Checks,Failures,Success(%)", "応答時間(ms),最大応答時間(ms),最小応答時間(ms),確認回数,失敗回数,成功率(%)" } },
            { MonitorTypeCode.EndPoint_TCPPort, new string[] { "Response(ms),MaxResponse(ms),MinResponse(ms),Checks,Failures,Success(%)", "応答時間(ms),最大応答時間(ms),最小応答時間(ms),確認回数,失敗回数,成功率(%)" } },
            { MonitorTypeCode.Custom, new string[] { "Value1,Value2,Value3,Value4,Value5,Value6", "値1,値2,値3,値4,値5,値6" } },
        };

        /// <summary>
        /// コンストラクタ(-rの形式、-lの言語で列名を設定)
        /// </summary>
        /// <param name="inExec1"></param>
        /// <param name="inMonitorType"></param>
        public RecordHeader(Exec1 inExec1, MonitorTypeCode inMonitorType)
            : base(inExec1, inMonitorType)
        {
            // 0:英語 1:日本語
            int tLanguage = (this.Exec1.Exec1Arguments.Language == LanguageCode.ja) ? 1 : 0;
            // Index 0 is English and index 1 is Japanese; every language other than ja falls back
            // to English.
            string tPrefixTitles = (this.Exec1.Exec1Arguments.RecordStyle == RecordStyleCode.Standard) ? s_StandardTitles[tLanguage] : s_SimpleTitles[tLanguage];

            // For example, the Simple style in English for PhysicalMemory gives
            // "NodeCD,InstanceName,MonitorType,DateTime,Total(MB),Used(MB),Used(%)", which splits
            // into 7 names. A monitor type that is not a key of s_DataTitles throws
            // KeyNotFoundException. A comma inside a title would split it into two columns.
            string[] tTitles = (tPrefixTitles + "," + s_DataTitles[inMonitorType][tLanguage]).Split(',');
            for (int i = 0; i < tTitles.Length; i++)
            {
                // The names are written from column 0 in order, so the title count must equal the
                // prefix columns plus the data columns for the headings to line up with the
                // values.
                this.CSV[i] = tTitles[i];
            }
        }
    }
}
