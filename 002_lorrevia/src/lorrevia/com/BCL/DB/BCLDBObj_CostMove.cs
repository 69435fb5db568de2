namespace lorrevia.com.BCL.DB {
    using System;
    using System.Linq;
    using System.Text;
    using lorrevia.com.Bridge.Common;

    /// <summary>
    /// One cost reassignment rule, stored as a four-field string with the Disable flag last.
    /// </summary>
    public class CostMove {
        internal CostMove() {
            this.DepartmentName = string.Empty;
            this.DestinationNumber = string.Empty;
            this.CostCenterNumber = string.Empty;
            this.Disable = false;
        }
        internal CostMove(string inEncodeString) {
            this.EncodeString = inEncodeString;
        }
        /// <summary>
        /// 部署名
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// 宛先番号
        /// </summary>
        public string DestinationNumber { get; set; }
        /// <summary>
        /// コストセンター
        /// </summary>
        public string CostCenterNumber { get; set; }
        /// <summary>
        /// 無効
        /// </summary>
        public bool Disable { get; set; }

        internal string EncodeString {
            get {
                BSTRX v_BSTRX = new BSTRX(4);
                v_BSTRX[0] = this.DepartmentName;
                v_BSTRX[1] = this.DestinationNumber;
                v_BSTRX[2] = this.CostCenterNumber;
                v_BSTRX[3] = this.Disable.ToString();
                return v_BSTRX.Plain;
            }
            private set {
                var v_BSTRX = new BSTRX(value, BSTRX.StringStyle.Plain);
                this.DepartmentName = v_BSTRX[0];
                this.DestinationNumber = v_BSTRX[1];
                this.CostCenterNumber = v_BSTRX[2];
                // The fourth field must hold "True" or "False", or bool.Parse throws.
                this.Disable = bool.Parse(v_BSTRX[3]);
            }
        }
        /// <summary>
        /// 重複チェック
        /// </summary>
        /// <returns>true:全属性重複</returns>
        public bool Same(bool inCostMove_Disable, string inCostMove_DepartmentName, string inCostMove_DestinationNumber, string inCostMove_CostCenterNumber) {
            if (this.DepartmentName != inCostMove_DepartmentName) {
                return false;
            }
            if (this.DestinationNumber != inCostMove_DestinationNumber) {
                return false;
            }
            if (this.CostCenterNumber != inCostMove_CostCenterNumber) {
                return false;
            }
            return (this.Disable == inCostMove_Disable);
        }
    }

    public class CostPerson {
        /// <summary>
        /// 部署名
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// 氏名
        /// </summary>
        public string PersonName { get; set; }
        /// <summary>
        /// 氏名を編集する
        /// </summary>
        /// <returns>氏名</returns>
        public string EditPersonName() {
            return EditPersonName(this.DepartmentName, this.PersonName);
        }
        /// <summary>
        /// 氏名を作る
        /// </summary>
        /// <returns>氏名</returns>
        public static string EditPersonName(string inDepartmentName, string inPersonName) {
            System.Text.StringBuilder v_PersonName = new System.Text.StringBuilder();
            // Both arguments must be non-null because Trim is called on them.
            string v_DepartmentName = inDepartmentName.Trim();
            if (!string.IsNullOrEmpty(v_DepartmentName)) {
                // Full-width parentheses are turned into ASCII ones first, so "（Sales）" is not
                // wrapped a second time.
                v_DepartmentName = v_DepartmentName.Replace("（", "(");
                v_DepartmentName = v_DepartmentName.Replace("）", ")");
                if (CheckMethod.RegularExpression(v_DepartmentName, @"^\(.*\)$", true)) {
                    v_PersonName.Append(v_DepartmentName);
                } else {
                    v_PersonName.Append("(");
                    v_PersonName.Append(v_DepartmentName);
                    v_PersonName.Append(")");
                }
            }
            v_PersonName.Append(inPersonName.Trim());
            return v_PersonName.ToString();
        }
        /// <summary>
        /// メールアドレス
        /// </summary>
        public string MailAddr { get; set; }
        internal CostPerson() {
            this.DepartmentName = string.Empty;
            this.PersonName = string.Empty;
            this.MailAddr = string.Empty;
        }
        /// <summary>
        /// Expects the three-field string written by EncodeString below.
        /// </summary>
        internal CostPerson(string inEncodeString) {
            this.EncodeString = inEncodeString;
        }
        internal string EncodeString {
            get {
                BSTRX v_BSTRX = new BSTRX(3);
                v_BSTRX[0] = this.DepartmentName;
                v_BSTRX[1] = this.PersonName;
                v_BSTRX[2] = this.MailAddr;
                return v_BSTRX.Plain;
            }
            private set {
                var v_BSTRX = new BSTRX(value, BSTRX.StringStyle.Plain);
                this.DepartmentName = v_BSTRX[0];
                this.PersonName = v_BSTRX[1];
                this.MailAddr = v_BSTRX[2];
            }
        }
        /// <summary>
        /// 重複チェック
        /// </summary>
        /// <returns>true:全属性重複</returns>
        public bool Same(string inDepartmentName, string inPersonName, string inMailAddr) {
            if (this.DepartmentName != inDepartmentName) {
                return false;
            }
            if (this.PersonName != inPersonName) {
                return false;
            }
            return (this.MailAddr == inMailAddr);
        }
    }
}
