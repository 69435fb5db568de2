/*
 * Describes one AWS region parsed from a CSV line: display name, system name, an optional S3
 * Standard flag and an optional S3 host. It keeps two lazily built static lists of these regions,
 * both made from INIAWSEnvironments' Endpoints on first access and sorted by system name ignoring
 * case. The lists are then reused, so later changes to that source are not seen. The lookup
 * helpers search the full list by system name, ignoring case.
 */
using lorrevia.com.Bridge.Common;
using System.Collections.Generic;

namespace lorrevia.com.AWS.Common
{
    /// <summary>
    /// AWSエンドポイント情報クラス 
    /// </summary>
    public class AWSEndpoint
    {
        private static AWSEndpoint[] s_AWSEndpoints;

        /// <summary>
        /// Holds only the endpoints whose S3Standard flag is true. It is built separately from
        /// s_AWSEndpoints, so each source line is parsed once for each list.
        /// </summary>
        private static AWSEndpoint[] s_AWSEndpoints_S3Standard;

        /// <summary>
		/// 東京リージョンシステム名
		/// </summary>
        public static string SystemName_Tokyo { get { return "ap-northeast-1"; } }

        /// <summary>
        /// シンガポールリージョンシステム名
        /// </summary>
        public static string SystemName_Singapore { get { return "ap-southeast-1"; } }

        /// <summary>
		/// AWSエンドポイントリスト
		/// </summary>
        public static AWSEndpoint[] AWSEndpoints
        {
            get
            {
                if (s_AWSEndpoints == null)
                {
                    List<AWSEndpoint> liAWSEndpoints = new List<AWSEndpoint>();
                    foreach (string iniEndpoint in INIAWSEnvironments.INIInstance.Endpoints) { liAWSEndpoints.Add(new AWSEndpoint(iniEndpoint)); }
                    liAWSEndpoints.Sort(Compare);
                    s_AWSEndpoints = liAWSEndpoints.ToArray();
                }
                return s_AWSEndpoints;
            }
        }

        /// <summary>
        /// S3Standardバケット作成が可能なAWSエンドポイントリスト
        /// </summary>
        public static AWSEndpoint[] AWSEndpoints_S3Standard
        {
            get
            {
                if (s_AWSEndpoints_S3Standard == null)
                {
                    List<AWSEndpoint> liAWSEndpoints = new List<AWSEndpoint>();
                    foreach (string iniEndpoint in INIAWSEnvironments.INIInstance.Endpoints)
                    {
                        AWSEndpoint awsendpoint = new AWSEndpoint(iniEndpoint);
                        if (awsendpoint.S3Standard) { liAWSEndpoints.Add(awsendpoint); }
                    }
                    liAWSEndpoints.Sort(Compare);
                    s_AWSEndpoints_S3Standard = liAWSEndpoints.ToArray();
                }
                return s_AWSEndpoints_S3Standard;
            }
        }

        /// <summary>
        /// リージョンシステム名に対応するAWSエンドポイントを取得する
        /// </summary>
		/// <param name="inRegionSystemName">リージョンシステム名</param>
		/// <returns>AWSエンドポイント</returns>
        public static AWSEndpoint GetAWSEndpoint(string inRegionSystemName)
        {
            foreach (AWSEndpoint awsEndpoint in AWSEndpoints)
            {
                // The match ignores case, so "AP-NORTHEAST-1" finds the ap-northeast-1 entry; if
                // nothing matches, the method returns null.
                if (string.Compare(awsEndpoint.SystemName, inRegionSystemName, true) == 0) { return awsEndpoint; }

            }
            return null;
        }

        /// <summary>
        /// リージョン表示名称を取得する
        /// </summary>
        /// <param name="inRegionSystemName">リージョンシステム名</param>
        /// <returns>リージョン表示名称（[Asia Pacific (Hong Kong)]等）</returns>
        public static string GetAWSRegionDisplayName(string inRegionSystemName)
        {
            AWSEndpoint awsendpoint = GetAWSEndpoint(inRegionSystemName);
            // An unknown system name is returned unchanged, so it is displayed as it was given.
            if (awsendpoint == null) { return inRegionSystemName; }
            return awsendpoint.DisplayName;
        }


        /// <summary>
        /// 表示名称
        /// </summary>
        public string DisplayName { get; private set; }

        /// <summary>
        /// システム名称
        /// </summary>
        public string SystemName { get; private set; }

        /// <summary>
        /// システム名称/表示名称
        /// </summary>
        public string EditedAWSEndpoint { get { return SystemName + "/" + DisplayName; } }

        /// <summary>
        /// S3 Standard対応
        /// </summary>
        public bool S3Standard { get; private set; }

        /// <summary>
        /// S3FQDN
        /// </summary>
        public string S3Endpoint { get; private set; }

        /// <summary>
        /// コンストラクト
        /// </summary>
        /// <param name="inEndpointString">CSV形式のエンドポイント情報</param>
        public AWSEndpoint(string inEndpointString)
        {
            CSVString = inEndpointString;
        }

        /// <summary>
        /// CSV文字列：display_name,system_name[,S3 Standard,endpoint]
        /// </summary>
        public string CSVString
        {
            get
            {
                // The getter always writes all four fields, so re-parsing its output keeps the
                // flag and host explicit instead of derived.
                CSV csv = new CSV(4);
                csv[0] = DisplayName;
                csv[1] = SystemName;
                csv[2] = S3Standard.ToString();
                csv[3] = S3Endpoint;
                return csv.Plain;
            }

            private set
            {
                CSV csv = new CSV(value, CSV.StringStyle.Plain);
                DisplayName   = csv[0];
                SystemName    = csv[1];
                // With only two fields the endpoint counts as S3 Standard capable. A third field
                // goes through bool.Parse, which accepts True or False in any case and throws
                // FormatException otherwise.
                if (csv.Items.Length == 2) { S3Standard = true; } else { S3Standard = bool.Parse(csv[2]); }
                // Without a fourth field the host is derived from the system name. For example,
                // us-west-2 gives s3-us-west-2.amazonaws.com, and the three-field Osaka line
                // yields s3-ap-northeast-3.amazonaws.com with S3Standard false.
                if (csv.Items.Length < 4) { S3Endpoint = "s3-" + SystemName + ".amazonaws.com"; } else { S3Endpoint = csv[3]; }
                //表示名、システム名、Standardフラグ、S3FQDN（欠落時は既定値を使用）


            }
        }

        /// <summary>
        /// ソート比較子
        /// </summary>
        /// <param name="inX">ポイント１</param>
        /// <param name="inY">ポイント２</param>
        /// <returns>system_nameのディクショナリ昇順ソート結果</returns>
        public static int Compare(AWSEndpoint inX, AWSEndpoint inY)
        {
            // Sorts ascending by system name, ignoring case; for example, ap-northeast-1 comes
            // before us-east-1.
            return string.Compare(inX.SystemName, inY.SystemName, true);
        }
    }

}
