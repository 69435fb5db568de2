namespace lorrevia.com.AWS.Common {
    using lorrevia.com.Bridge.Common;
    using System.Collections.Generic;
    using System.Linq;

    public class AWSEnvironments {
        public static string SystemCD {
            get {
                return "AWS";
            }
        }

        private static BRGEnvironments s_BRGEnvironments = null;

        public static BRGEnvironments BRGEnvironments {
            get {
                if (s_BRGEnvironments == null) {
                    s_BRGEnvironments = new BRGEnvironments(AWSEnvironments.SystemCD);
                }
                return s_BRGEnvironments;
            }
        }
    }

    /// <summary>
    /// Settings read once from AWSEnvironments.ini, with built-in defaults for any key that is
    /// absent.
    /// </summary>
    public class INIAWSEnvironments {
        private static INIAWSEnvironments s_INIAWSEnvironments = null;

        public static INIAWSEnvironments INIInstance {
            get {
                if (s_INIAWSEnvironments == null) {
                    s_INIAWSEnvironments = new INIAWSEnvironments();
                }
                return s_INIAWSEnvironments;
            }
        }

        private const string c_EC2_HTTPTimeoutMilliseconds = "EC2_HTTPTimeoutMilliseconds";
        private const string c_S3_HTTPTimeoutMilliseconds = "S3_HTTPTimeoutMilliseconds";
        private const string c_RDS_HTTPTimeoutMilliseconds = "RDS_HTTPTimeoutMilliseconds";
        private const string c_EC2InstanceMetaData_FQDN = "EC2InstanceMetaData_FQDN";
        private const string c_EC2InstanceMetaData_Port = "EC2InstanceMetaData_Port";
        private const string c_EC2InstanceMetaData_SecurityCredentials_URI = "EC2InstanceMetaData_SecurityCredentials_URI";
        private const string c_EC2InstanceMetaData_SecurityCredentials_CycleSeconds = "EC2InstanceMetaData_SecurityCredentials_CycleSeconds";
        private const string c_EC2InstanceMetaData_HTTPTimeoutMilliseconds = "EC2InstanceMetaData_HTTPTimeoutMilliseconds";
        private const string c_Endpoints = "Endpoints";

        public int EC2_HttpTimeoutMilliseconds { get; private set; }
        public int S3_HttpTimeoutMilliseconds { get; private set; }
        public int RDS_HttpTimeoutMilliseconds { get; private set; }
        public string EC2InstanceMetaData_FQDN { get; private set; }
        public int EC2InstanceMetaData_Port { get; private set; }
        public string EC2InstanceMetaData_SecurityCredentials_URI { get; private set; }
        public int EC2InstanceMetaData_SecurityCredentials_CycleSeconds { get; private set; }
        public int EC2InstanceMetaData_HTTPTimeoutMilliseconds { get; private set; }
        public string[] Endpoints { get; private set; }

        private INIAWSEnvironments() {
            INIFile INIFile = new INIFile(AWSEnvironments.BRGEnvironments.INIFileFolderPath, "AWSEnvironments.ini", false, false);

            // Timeouts are in milliseconds: 90000 is 90 seconds, and the RDS value of 120000 is
            // 120 seconds.
            this.EC2_HttpTimeoutMilliseconds = INIFile[c_EC2_HTTPTimeoutMilliseconds].GetIntSingleValue(90000);
            this.S3_HttpTimeoutMilliseconds = INIFile[c_S3_HTTPTimeoutMilliseconds].GetIntSingleValue(90000);
            this.RDS_HttpTimeoutMilliseconds = INIFile[c_RDS_HTTPTimeoutMilliseconds].GetIntSingleValue(120000);
            this.EC2InstanceMetaData_FQDN = INIFile[c_EC2InstanceMetaData_FQDN].GetStringSingleValue("169.254.169.254");
            this.EC2InstanceMetaData_Port = INIFile[c_EC2InstanceMetaData_Port].GetIntSingleValue(80);
            this.EC2InstanceMetaData_SecurityCredentials_URI = INIFile[c_EC2InstanceMetaData_SecurityCredentials_URI].GetStringSingleValue("/latest/meta-data/iam/security-credentials/");
            this.EC2InstanceMetaData_SecurityCredentials_CycleSeconds = INIFile[c_EC2InstanceMetaData_SecurityCredentials_CycleSeconds].GetIntSingleValue(150);
            this.EC2InstanceMetaData_HTTPTimeoutMilliseconds = INIFile[c_EC2InstanceMetaData_HTTPTimeoutMilliseconds].GetIntSingleValue(90000);

            this.Endpoints = INIFile[c_Endpoints].Params;
            // The built-in region list is used only when the INI has no Endpoints entries at all;
            // otherwise it is replaced completely, not merged.
            if (this.Endpoints.Length == 0) {
                this.Endpoints = doGetDefaultEndpoints();
            }
        }

        private string[] doGetDefaultEndpoints() {
            // Each entry follows the AWSEndpoint column format. Entries marked False are left out
            // of AWSEndpoints_S3Standard, and entries without a fourth column get the
            // "s3-<region>" host.
            return new List<string> {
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
                "South America (Sao Paulo),sa-east-1",
            }.ToArray();
        }
    }
}
