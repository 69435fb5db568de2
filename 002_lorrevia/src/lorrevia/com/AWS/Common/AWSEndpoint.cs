namespace lorrevia.com.AWS.Common {
    using lorrevia.com.Bridge.Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// One cloud region taken from an INI line of the form
    /// "DisplayName,SystemName[,S3Standard[,S3Endpoint]]".
    /// </summary>
    public class AWSEndpoint {
        public static string SystemName_Tokyo {
            get {
                return "ap-northeast-1";
            }
        }
        public static string SystemName_Singapore {
            get {
                return "ap-southeast-1";
            }
        }
        private static AWSEndpoint[] s_AWSEndpoints = null;
        public static AWSEndpoint[] AWSEndpoints {
            get {
                // Both lists are built once and cached, sorted by system name with case ignored,
                // and are not locked.
                if (s_AWSEndpoints == null) {
                    List<AWSEndpoint> v_List = new List<AWSEndpoint>();
                    foreach (var x in INIAWSEnvironments.INIInstance.Endpoints) {
                        v_List.Add(new AWSEndpoint(x));
                    }
                    v_List.Sort(Compare);
                    s_AWSEndpoints = v_List.ToArray();
                }
                return s_AWSEndpoints;
            }
        }
        private static AWSEndpoint[] s_AWSEndpoints_S3Standard = null;
        public static AWSEndpoint[] AWSEndpoints_S3Standard {
            get {
                if (s_AWSEndpoints_S3Standard == null) {
                    List<AWSEndpoint> v_List = new List<AWSEndpoint>();
                    foreach (var x in INIAWSEnvironments.INIInstance.Endpoints) {
                        AWSEndpoint v_AWSEndpoint = new AWSEndpoint(x);
                        if (v_AWSEndpoint.S3Standard) {
                            v_List.Add(v_AWSEndpoint);
                        }
                    }
                    v_List.Sort(Compare);
                    s_AWSEndpoints_S3Standard = v_List.ToArray();
                }
                return s_AWSEndpoints_S3Standard;
            }
        }
        /// <summary>
        /// リージョンシステム名のエンドポイント情報を取得する
        /// </summary>
        /// <param name="inRegionSystemName">リージョンシステム名</param>
        /// <returns>エンドポイント情報</returns>
        public static AWSEndpoint GetAWSEndpoint(string inRegionSystemName) {
            // The match ignores case; null is returned when the region is not listed.
            foreach (var x in AWSEndpoints) {
                if (string.Compare(x.SystemName, inRegionSystemName, true) == 0) {
                    return x;
                }
            }
            return null;
        }

        public static string GetAWSRegionDisplayName(string inRegionSystemName) {
            AWSEndpoint v_AWSEndpoint = GetAWSEndpoint(inRegionSystemName);
            if (v_AWSEndpoint == null) {
                // An unknown region falls back to its own system name so callers always get text
                // to show.
                return inRegionSystemName;
            }
            return v_AWSEndpoint.DisplayName;
        }

        public string DisplayName { get; private set; }
        public string SystemName { get; private set; }
        public string EditedAWSEndpoint {
            get {
                return this.SystemName + "/" + this.DisplayName;
            }
        }
        public bool S3Standard { get; private set; }
        public string S3Endpoint { get; private set; }

        public AWSEndpoint(string inEndpointString) {
            this.CSVString = inEndpointString;
        }

        public string CSVString {
            get {
                return new CSV(4) {
                    [0] = this.DisplayName,
                    [1] = this.SystemName,
                    [2] = this.S3Standard.ToString(),
                    [3] = this.S3Endpoint
                }.Plain;
            }
            private set {
                CSV v_CSV = new CSV(value, CSV.StringStyle.Plain);
                this.DisplayName = v_CSV[0];
                this.SystemName = v_CSV[1];
                // With only two columns the region counts as S3 standard; a third column must
                // parse as a bool or this throws.
                if (v_CSV.Items.Length == 2) {
                    this.S3Standard = true;
                } else {
                    this.S3Standard = bool.Parse(v_CSV[2]);
                }
                if (v_CSV.Items.Length < 4) {
                    // When the fourth column is missing the host is built from the system name,
                    // for example "ap-northeast-1" becomes "s3-ap-northeast-1.amazonaws.com".
                    this.S3Endpoint = "s3-" + this.SystemName + ".amazonaws.com";
                } else {
                    this.S3Endpoint = v_CSV[3];
                }
            }
        }

        public static int Compare(AWSEndpoint inX, AWSEndpoint inY) {
            return string.Compare(inX.SystemName, inY.SystemName, true);
        }
    }
}
