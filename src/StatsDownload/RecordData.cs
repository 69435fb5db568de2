/*
 * Builds one CSV row of statistics for one instance and one sample time. The record style decides
 * the leading identity columns: ten for Standard, four for Simple. The sample's values for the
 * monitor type follow them. The prefix is copied into the start of CSV.Items and the values go
 * from PrefixColCount onward, so Items must already have room for both when the base constructor
 * returns.
 */
using System;
using System.Globalization;

using lorrevia.com.UCS.Json;

namespace StatsDownload
{
    /// <summary>
    /// レコードデータ情報クラス(1行分の統計値)
    /// </summary>
    public class RecordData : RecordBase
    {
        /// <summary>
        /// コンストラクタ(プレフィックス列と監視種類のデータ列を設定)
        /// </summary>
        /// <param name="inExec1"></param>
        /// <param name="inJsonInstance"></param>
        /// <param name="inJsonResourceExtension"></param>
        public RecordData(Exec1 inExec1, JsonInstance inJsonInstance, JsonResourceExtension inJsonResourceExtension)
            : base(inExec1, inJsonResourceExtension.MonitorType)
        {
            Exec1Arguments tExec1Arguments = this.Exec1.Exec1Arguments;

            // 時刻はUTC、日単位のデータは時刻なし
            DateTime tDateTime = inJsonResourceExtension.Time_UTCDateTime.DateTime;
            // The invariant culture keeps the date as "yyyy/MM/dd" with "/" separators on any
            // machine culture.
            string tDate = tDateTime.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
            // Day data keeps Time empty. In the Simple style the Trim below then drops the
            // trailing space, so "2024/06/01 " becomes "2024/06/01".
            string tTime = string.Empty;
            if (tExec1Arguments.DataType == DataTypeCode.Hour)
            {
                tTime = tDateTime.ToString("HH:mm", CultureInfo.InvariantCulture);
            }

            string[] tPrefix;
            if (tExec1Arguments.RecordStyle == RecordStyleCode.Standard)
            {
                // The ten Standard columns are in the same order as the Standard header titles.
                tPrefix = new string[]
                {
                    tExec1Arguments.OwnerCD, this.Exec1.JsonOwner.OwnerID, this.Exec1.JsonNode.NodeCD, this.Exec1.JsonNode.NodeID,
                    inJsonInstance.InstanceID, inJsonInstance.InstanceName, this.MonitorType.ToString(), tDate, tTime, tExec1Arguments.DataType.ToString()
                };
            }
            else
            {
                tPrefix = new string[]
                {
                    this.Exec1.JsonNode.NodeCD, inJsonInstance.InstanceName, this.MonitorType.ToString(), (tDate + " " + tTime).Trim()
                };
            }
            // The prefix fills columns 0 to its length minus one, and the data loop starts at
            // PrefixColCount right after it.
            tPrefix.CopyTo(this.CSV.Items, 0);

            // 監視種類のデータ列
            for (int i = 0; i < this.DataColCount; i++)
            {
                // Values must hold at least DataColCount entries, because index i runs up to
                // DataColCount minus one.
                this.CSV[this.PrefixColCount + i] = inJsonResourceExtension.Values[i].ToString(CultureInfo.InvariantCulture);
            }
        }
    }
}
