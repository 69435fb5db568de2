/*
 * Reads AWS settings once from AWSEnvironments.ini and holds them in a single lazily created
 * instance. The INI folder comes from AWSEnvironments.BRGEnvironments. Each timeout, metadata
 * address, port, URI and cycle value is read with a built-in fallback. The endpoint list falls
 * back to a fixed region table when the file lists none. AWSEndpoint builds its cached region
 * lists from Endpoints, so both depend on this first read.
 */
using lorrevia.com.Bridge.Common;
using System.Collections.Generic;

namespace lorrevia.com.AWS.Common
{
    /// <summary>
    /// INIファイルで定義する環境変数アクセスクラス
    /// </summary>
    public class INIAWSEnvironments
    {
        private static INIAWSEnvironments s_INIAWSEnvironments;

        /// <summary>
        /// These strings are the INI key names. Renaming one changes which entry is read, and an
        /// existing entry in the file would no longer be matched.
        /// </summary>
        const string c_EC2_HTTPTimeoutMilliseconds = "EC2_HTTPTimeoutMilliseconds";
        const string c_S3_HTTPTimeoutMilliseconds = "S3_HTTPTimeoutMilliseconds";
        const string c_RDS_HTTPTimeoutMilliseconds = "RDS_HTTPTimeoutMilliseconds";
        const string c_EC2InstanceMetaData_FQDN = "EC2InstanceMetaData_FQDN";
        const string c_EC2InstanceMetaData_Port = "EC2InstanceMetaData_Port";
        const string c_EC2InstanceMetaData_SecurityCredentials_URI = "EC2InstanceMetaData_SecurityCredentials_URI";
        const string c_EC2InstanceMetaData_SecurityCredentials_CycleSeconds = "EC2InstanceMetaData_SecurityCredentials_CycleSeconds";
        const string c_EC2InstanceMetaData_HTTPTimeoutMilliseconds = "EC2InstanceMetaData_HTTPTimeoutMilliseconds";
        const string c_Endpoints = "Endpoints";

        /// <summary>
		/// Singletonインスタンス
		/// </summary>
        public static INIAWSEnvironments INIInstance
        {
            get
            {
                // The constructor is private, so this property is the only way to get an instance.
                // The file is read on first access, and later edits to it are not picked up.
                if (s_INIAWSEnvironments == null) { s_INIAWSEnvironments = new INIAWSEnvironments(); }
                return s_INIAWSEnvironments;
            }
        }

        /// <summary>
        /// EC2要求がタイムアウトするまでの時間（ミリ単位）既定値90,000ms
        /// </summary>
        public int EC2_HttpTimeoutMilliseconds { get; private set; }


        /// <summary>
        /// S3要求がタイムアウトするまでの時間（ミリ単位）既定値90,000ms
        /// </summary>
        public int S3_HttpTimeoutMilliseconds { get; private set; }

        /// <summary>
        /// RDS要求がタイムアウトするまでの時間（ミリ単位）既定値120,000ms
        /// </summary>
        public int RDS_HttpTimeoutMilliseconds { get; private set; }

        /// <summary>
        /// EC2インスタンスメタデータ取得先FQDN,既定値169.254.169.254
        /// </summary>
        public string EC2InstanceMetaData_FQDN { get; private set; }

        /// <summary>
        /// EC2インスタンスメタデータ取得先ポート、既定値80
        /// </summary>
        public int EC2InstanceMetaData_Port { get; private set; }

        /// <summary>
        /// EC2インスタンスのIAMロール情報取得先URI,既定値/latest/meta-data/iam/security-credentials/
        /// </summary>
        public string EC2InstanceMetaData_SecurityCredentials_URI { get; private set; }

        /// <summary>
        /// EC2インスタンスのIAMロール情報取得頻度（秒）、既定値150
        /// </summary>
        public int EC2InstanceMetaData_SecurityCredentials_CycleSeconds { get; private set; }

        /// <summary>
        /// EC2インスタンスメタデータ取得先タイムアウト値（ミリ単位）、既定値90000
        /// </summary>
        public int EC2InstanceMetaData_HTTPTimeoutMilliseconds { get; private set; }

        /// <summary>
		/// AWSエンドポイント情報（CSV形式：表示名,システム名[,S3 Standard,S3エンドポイント]）
		/// </summary>
        public string[] Endpoints { get; private set; }


        /// <summary>
        /// Constructor:Singletonインスタンスであるため
        /// </summary>
        private INIAWSEnvironments()
        {
            INIFile ini = new INIFile(AWSEnvironments.BRGEnvironments.INIFileFolderPath, "AWSEnvironments.ini", false, false);
            // The value passed to each getter is the default named in the property summary: 90000
            // ms for EC2 and S3, but 120000 ms for RDS.
            EC2_HttpTimeoutMilliseconds = ini[c_EC2_HTTPTimeoutMilliseconds].GetIntSingleValue(90000);
            S3_HttpTimeoutMilliseconds = ini[c_S3_HTTPTimeoutMilliseconds].GetIntSingleValue(90000);
            RDS_HttpTimeoutMilliseconds = ini[c_RDS_HTTPTimeoutMilliseconds].GetIntSingleValue(120000);
            EC2InstanceMetaData_FQDN = ini[c_EC2InstanceMetaData_FQDN].GetStringSingleValue("169.254.169.254");
            EC2InstanceMetaData_Port = ini[c_EC2InstanceMetaData_Port].GetIntSingleValue(80);
            EC2InstanceMetaData_SecurityCredentials_URI = ini[c_EC2InstanceMetaData_SecurityCredentials_URI].GetStringSingleValue("/latest/meta-data/iam/security-credentials/");
            EC2InstanceMetaData_SecurityCredentials_CycleSeconds = ini[c_EC2InstanceMetaData_SecurityCredentials_CycleSeconds].GetIntSingleValue(150);
            EC2InstanceMetaData_HTTPTimeoutMilliseconds = ini[c_EC2InstanceMetaData_HTTPTimeoutMilliseconds].GetIntSingleValue(90000);
            // Params gives every value listed under the Endpoints key, and each value is one CSV
            // line that AWSEndpoint parses.
            Endpoints = ini[c_Endpoints].Params;


            // The built-in table is used only when the file gives no entries at all. A single
            // entry in the file replaces the whole table rather than adding to it.
            if (Endpoints.Length == 0) { Endpoints = doGetDefaultEndpoints(); }

        }

        /// <summary>
        /// 既定のエンドポイント情報
        /// </summary>
        /// <returns>CSV形式のエンドポイント情報</returns>
        private string[] doGetDefaultEndpoints()
        {
            // Two-field lines count as S3 Standard with a derived s3- host. Osaka, Beijing and
            // Ningxia set False, so they stay out of AWSEndpoints_S3Standard, while N. Virginia
            // and the China regions name their S3 host explicitly. The order here does not matter,
            // because AWSEndpoint sorts by system name.
            List<string> liEndpoints = new List<string>
            {
                "US East (Ohio),us-east-2",
                "US East (N. Virginia),us-east-1,True,s3-external-1.amazonaws.com",
                "US West (N. California),us-west-1",
                "US West (Oregon),us-west-2",
                "Canada (Central),ca-central-1",
                "Asia Pacific (Mumbai),ap-south-1",
                "Asia Pacific (Osaka),ap-northeast-3,False",
                "Asia Pacific (Seoul),ap-northeast-2",
                "Asia Pacific (Singapore),ap-southeast-1",
                "Asia Pacific (Sydney),ap-southeast-2",
                "Asia Pacific (Tokyo),ap-northeast-1",
                "China (Beijing),cn-north-1,False,s3.cn-north-1.amazonaws.com.cn",
                "China (Ningxia),cn-northwest-1,False,s3.cn-northwest-1.amazonaws.com.cn",
                "EU (Frankfurt),eu-central-1",
                "EU (Ireland),eu-west-1",
                "EU (London),eu-west-2",
                "EU (Paris),eu-west-3",
                "South America (Sao Paulo),sa-east-1"
            };
            return liEndpoints.ToArray();
        }


    }
}
