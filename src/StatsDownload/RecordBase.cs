/*
 * Base for CSV record layouts; it sizes each record from the chosen record style and the monitor
 * type. The column count is a fixed prefix plus a data part set by the monitor type. The CSV
 * buffer is allocated with that count in the constructor, so every record of one type and style
 * has the same width.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Json;

namespace StatsDownload
{
    /// <summary>
    /// レコード情報のベースクラス
    /// </summary>
    public class RecordBase
    {
        /// <summary>
        /// Exec1メインクラス
        /// </summary>
        public Exec1 Exec1 { get; private set; }

        /// <summary>
        /// プレフィックス列数(固定部分での列数)
        /// </summary>
        public int PrefixColCount
        {
            get
            {
                // Standard style carries 10 prefix columns; any other style carries 4.
                if (this.Exec1.Exec1Arguments.RecordStyle == RecordStyleCode.Standard)
                {
                    return 10;
                }
                else
                {
                    return 4;
                }
            }
        }
        /// <summary>
        /// データ列数(監視種類で決まる)
        /// </summary>
        public int DataColCount
        {
            get
            {
                // Data column counts per monitor type. With Standard style, CPUBusy gives 10 + 4 =
                // 14 columns; with another style, DBSpace gives 4 + 8 = 12.
                if (this.MonitorType == MonitorTypeCode.CPUBusy)
                {
                    return 4;
                }
                else if (this.MonitorType == MonitorTypeCode.DBSpace)
                {
                    return 8;
                }
                else if (this.MonitorType == MonitorTypeCode.DBQuery)
                {
                    return 7;
                }
                else if (this.MonitorType == MonitorTypeCode.DiskBusy)
                {
                    return 4;
                }
                else if (this.MonitorType == MonitorTypeCode.DiskSpace)
                {
                    return 4;
                }
                else if (this.MonitorType == MonitorTypeCode.EndPoint_HTTP)
                {
                    return 6;
                }
                else if (this.MonitorType == MonitorTypeCode.Network)
                {
                    return 7;
                }
                else if (this.MonitorType == MonitorTypeCode.PhysicalMemory)
                {
                    return 3;
                }
                else if (this.MonitorType == MonitorTypeCode.EndPoint_Ping)
                {
                    return 6;
                }
                else if (this.MonitorType == MonitorTypeCode.EndPoint_TCPPort)
                {
                    return 6;
                }
                else if (this.MonitorType == MonitorTypeCode.VirtualMemory)
                {
                    return 3;
                }
                else if (this.MonitorType == MonitorTypeCode.Custom)
                {
                    return 6;
                }

                // A monitor type that is not listed throws a UserException carrying its numeric
                // value. Exec1.Run reports it and ends with exit code 16.
                throw new UserException("MonitorType Error : " + ((int)this.MonitorType).ToString());
            }
        }
        /// <summary>
        /// CSVデータ情報
        /// </summary>
        public CSV CSV { get; private set; }
        /// <summary>
        /// 監視種類
        /// </summary>
        public MonitorTypeCode MonitorType { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inExec1"></param>
        /// <param name="inMonitorType"></param>
        public RecordBase(Exec1 inExec1, MonitorTypeCode inMonitorType)
        {
            this.Exec1 = inExec1;
            // MonitorType must be set before the CSV is sized, because DataColCount reads it. An
            // unlisted type therefore fails here, during construction.
            this.MonitorType = inMonitorType;
            this.CSV = new CSV(this.PrefixColCount + this.DataColCount);
        }
    }
}
