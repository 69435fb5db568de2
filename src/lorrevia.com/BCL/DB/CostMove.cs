/*
 * Holds one cost transfer record: department, destination number, cost center number and a
 * disabled flag. It converts the record to and from a four-field BSTRX string by field position.
 * Same compares all four values against the given ones.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.BCL.DB
{
    public class CostMove
    {
        /// <summary>
        /// 統括部門
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// 送金先支店コード
        /// </summary>
        public string DestinationNumber { get; set; }
        /// <summary>
        /// 科目頭
        /// </summary>
        public string CostCenterNumber { get; set; }
        /// <summary>
        /// 廃止
        /// </summary>
        public bool Disable { get; set; }

        /// <summary>
        /// 制御クラス
        /// </summary>
        internal CostMove()
        {
            // Every text field starts as empty rather than null, so EncodeString and Same see
            // empty strings.
            DepartmentName = string.Empty;
            DestinationNumber = string.Empty;
            CostCenterNumber = string.Empty;
            Disable = false;
        }

        /// <summary>
        /// 制御クラス
        /// </summary>
        internal CostMove(string inEncodeString)
        {
            // Parses at once. bool.Parse needs field 3 to read True or False in any case; anything
            // else throws FormatException.
            EncodeString = inEncodeString;
        }

        /// <summary>
        /// エンコード文字列
        /// </summary>
        internal string EncodeString
        {
            get
            {
                BSTRX bstr = new BSTRX(4);
                bstr[0] = DepartmentName;
                bstr[1] = DestinationNumber;
                bstr[2] = CostCenterNumber;
                // bool.ToString writes True or False, which the setter's bool.Parse reads back.
                bstr[3] = Disable.ToString();
                return bstr.Plain;
            }
            private set
            {
                BSTRX bstr = new BSTRX(value, BSTRX.StringStyle.Plain);
                DepartmentName = bstr[0];
                DestinationNumber = bstr[1];
                CostCenterNumber = bstr[2];
                Disable = bool.Parse(bstr[3]);
            }
        }

        /// <summary>
        /// ４項目が同じ場合TRUE
        /// </summary>
        /// <param name="inCostMove_Disable"></param>
        /// <param name="inCostMove_DepartmentName"></param>
        /// <param name="inCostMove_DestinationNumber"></param>
        /// <param name="inCostMove_CostCenterNumber"></param>
        /// <returns></returns>
        public bool Same(bool inCostMove_Disable, string inCostMove_DepartmentName, string inCostMove_DestinationNumber, string inCostMove_CostCenterNumber)
        {
            // The comparison is ordinal and case-sensitive, so null and empty count as different,
            // and any difference in case makes the records differ.
            if (DepartmentName != inCostMove_DepartmentName) { return false; }
            if (DestinationNumber != inCostMove_DestinationNumber) { return false; }
            if (CostCenterNumber != inCostMove_CostCenterNumber) { return false; }
            if (Disable != inCostMove_Disable) { return false; }
            return true;
        }
    }
}
