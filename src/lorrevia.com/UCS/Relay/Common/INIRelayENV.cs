using System;
using System.IO;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Rest;

namespace lorrevia.com.UCS.Relay.Common
{
    /// <summary>
    /// Relay settings: where the center's REST API is, the credentials for it and the owner used
    /// when none is given. Read from an INI file in the program's folder (UCSRelay.ini unless
    /// another file is named).
    /// </summary>
    public class INIRelayENV
    {
        private const string c_RelayURL = "RelayURL";
        private const string c_RelayUser = "RelayUser";
        private const string c_RelayPassword = "RelayPassword";
        private const string c_PrimaryOwnerCD = "PrimaryOwnerCD";
        private const string c_TimeoutMilliseconds = "TimeoutMilliseconds";

        private static INIRelayENV s_INIRelayENV;

        /// <summary>
        /// The process-wide settings of the default file, read on first use.
        /// </summary>
        public static INIRelayENV INIInstance
        {
            get
            {
                if (s_INIRelayENV == null)
                {
                    s_INIRelayENV = new INIRelayENV();
                }
                return s_INIRelayENV;
            }
        }

        public static string DefaultFileName { get { return "UCSRelay.ini"; } }

        public INIRelayENV() : this(DefaultFileName) { }

        /// <summary>
        /// Reads the given file; a name without a folder is taken from the program's folder.
        /// </summary>
        public INIRelayENV(string inFileName)
        {
            string filePath = Path.Combine(new BRGEnvironments(UCSEnvironments.SystemCD).INIFileFolderPath, inFileName);
            m_INIFile = new INIFile(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), false, false);
            RelayURL = m_INIFile[c_RelayURL].GetStringSingleValue(string.Empty);
            RelayUser = m_INIFile[c_RelayUser].GetStringSingleValue(string.Empty);
            RelayPassword = m_INIFile[c_RelayPassword].GetStringSingleValue(string.Empty);
            PrimaryOwnerCD = m_INIFile[c_PrimaryOwnerCD].GetStringSingleValue(string.Empty);
            TimeoutMilliseconds = m_INIFile[c_TimeoutMilliseconds].GetIntSingleValue(100000);
        }

        public string FilePath { get { return m_INIFile.FilePath; } }
        public string RelayURL { get; set; }
        public string RelayUser { get; set; }
        public string RelayPassword { get; set; }
        public string PrimaryOwnerCD { get; set; }
        public int TimeoutMilliseconds { get; set; }

        /// <summary>
        /// True when the URL is an absolute http(s) address and user and password are given.
        /// </summary>
        public bool CheckSetting()
        {
            Uri uri;
            return Uri.TryCreate(RelayURL, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                && !string.IsNullOrEmpty(RelayUser)
                && !string.IsNullOrEmpty(RelayPassword);
        }

        public void CheckSetting2Throw()
        {
            if (!CheckSetting())
            {
                throw new UserException("Relay settings are incomplete (" + c_RelayURL + ", " + c_RelayUser + ", " + c_RelayPassword + "):" + FilePath);
            }
        }

        /// <summary>
        /// Writes the settings back to the file they were read from.
        /// </summary>
        public void Save()
        {
            m_INIFile[c_RelayURL].Params = new[] { RelayURL };
            m_INIFile[c_RelayUser].Params = new[] { RelayUser };
            m_INIFile[c_RelayPassword].Params = new[] { RelayPassword };
            m_INIFile[c_PrimaryOwnerCD].Params = new[] { PrimaryOwnerCD };
            m_INIFile[c_TimeoutMilliseconds].SetIntSingleValue(TimeoutMilliseconds);
            m_INIFile.Save(UCSEnvironments.SystemCD);
        }

        public UCSRestClient GetUCSRestClient()
        {
            return new UCSRestClient(RelayURL, RelayUser, RelayPassword, TimeoutMilliseconds);
        }

        private INIFile m_INIFile;
    }
}
