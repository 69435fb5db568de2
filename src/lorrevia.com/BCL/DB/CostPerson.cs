/*
 * Holds one person entry (department, name and mail address), stored as a three-field BSTRX string
 * by field position. It also formats a display name as a parenthesized department followed by the
 * person's name. Same compares all three fields.
 */
using lorrevia.com.Bridge.Common;
using System;
using System.Text;

namespace lorrevia.com.BCL.DB
{
    public class CostPerson
    {
        /// <summary>
        /// 統括部門
        /// </summary>
        public string DepartmentName { get; set; }
        /// <summary>
        /// 氏名
        /// </summary>
        public string PersonName { get; set; }
        /// <summary>
		/// 統括部門用の加工氏名を取得する
		/// </summary>
		/// <returns>加工氏名</returns>
        public string EditPersonName()
        {
            return EditPersonName(DepartmentName, PersonName);
        }

        /// <summary>
		/// 統括部門用の加工氏名を取得する
		/// </summary>
		/// <param name="inDepartmentName">統括部門</param>
        /// <param name="inPersonName">氏名</param>
		/// <returns>加工氏名</returns>
        public static string EditPersonName(string inDepartmentName, string inPersonName)
        {
            StringBuilder sb = new StringBuilder();
            // Both arguments are trimmed, so neither may be null.
            string departmentName = inDepartmentName.Trim();
            if (!string.IsNullOrEmpty(departmentName))
            {
                // Full-width parentheses become ASCII ones first, so （Sales） is treated like
                // (Sales).
                departmentName = departmentName.Replace("（", "(");
                departmentName = departmentName.Replace("）", ")");

                // Text that already starts with ( and ends with ) is kept as is. " Sales " with
                // Name gives (Sales)Name, （Sales） gives the same, and (A)(B) is not wrapped again.
                // An empty department adds nothing, giving just Name.
                if (CheckMethod.RegularExpression(departmentName, "^\\(.*\\)$", true))
                {
                    sb.Append(departmentName);
                }
                else
                {
                    sb.Append("(");
                    sb.Append(departmentName);
                    sb.Append(")");
                }
            }
            sb.Append(inPersonName.Trim());
            return sb.ToString();
        }

        /// <summary>
        /// メール
        /// </summary>
        public string MailAddr { get; set; }
        /// <summary>
        /// 制御クラス
        /// </summary>
        internal CostPerson()
        {
            // Text fields start as empty rather than null, so the Trim calls in EditPersonName
            // work on a new instance.
            DepartmentName = string.Empty;
            PersonName = string.Empty;
            MailAddr = string.Empty;
        }

        /// <summary>
        /// 制御クラス
        /// </summary>
        internal CostPerson(string inEncodeString)
        {
            EncodeString = inEncodeString;
        }

        /// <summary>
        /// エンコード文字列
        /// </summary>
        internal string EncodeString
        {
            get
            {
                BSTRX bstr = new BSTRX(3);
                bstr[0] = DepartmentName;
                bstr[1] = PersonName;
                bstr[2] = MailAddr;
                return bstr.Plain;
            }
            private set
            {
                // Positions 0, 1 and 2 must match the getter's order, or the department, name and
                // mail address get swapped.
                BSTRX bstr = new BSTRX(value, BSTRX.StringStyle.Plain);
                DepartmentName = bstr[0];
                PersonName = bstr[1];
                MailAddr = bstr[2];
            }
        }

        /// <summary>
        /// ３項目が同じ場合TRUE
        /// </summary>
        /// <param name="inDepartmentName"></param>
        /// <param name="inPersonName"></param>
        /// <param name="inMailAddr"></param>
        /// <returns></returns>
        public bool Same(string inDepartmentName, string inPersonName, string inMailAddr)
        {
            // The comparison is ordinal and case-sensitive, so null and empty strings count as
            // different.
            if (DepartmentName != inDepartmentName) { return false; }
            if (PersonName != inPersonName) { return false; }
            if (MailAddr != inMailAddr) { return false; }
            return true;
        }
    }
}
