using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace UCSLogViewer1
{
    /// <summary>
    /// The viewer's settings, read once from UCSLogViewer1.ini beside the program; a missing key
    /// takes its default.
    /// </summary>
    public class INIUCSLogViewer1
    {
        private const String c_FileName = "UCSLogViewer1.ini";
        private const String c_OwnerCD = "OwnerCD";
        private const String c_MinimumDateCount = "MinimumDateCount";
        private const String c_MaxUpdateMessageCount = "MaxUpdateMessageCount";

        private static INIUCSLogViewer1 s_Instance;

        private INIFile m_INIFile;

        /// <summary>
        /// The shared settings, read on first use.
        /// </summary>
        public static INIUCSLogViewer1 Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new INIUCSLogViewer1();
                }
                return s_Instance;
            }
        }

        private INIUCSLogViewer1()
        {
            this.m_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);
            this.OwnerCD = this.m_INIFile[c_OwnerCD].GetStringSingleValue(String.Empty);
            this.MinimumDateCount = this.m_INIFile[c_MinimumDateCount].GetIntSingleValue(30);
            this.MaxUpdateMessageCount = this.m_INIFile[c_MaxUpdateMessageCount].GetIntSingleValue(100);
        }

        /// <summary>
        /// The owner code last selected (default of the Select Target dialog).
        /// </summary>
        public String OwnerCD { get; set; }

        /// <summary>
        /// How many days back the From time may reach.
        /// </summary>
        public int MinimumDateCount { get; private set; }

        /// <summary>
        /// How many message IDs one confirm request sends.
        /// </summary>
        public int MaxUpdateMessageCount { get; private set; }

        /// <summary>
        /// Writes OwnerCD back to the file; the other keys stay as they are.
        /// </summary>
        public void Save()
        {
            this.m_INIFile[c_OwnerCD].Params = new String[] { this.OwnerCD };
            this.m_INIFile.Save(UCSEnvironments.SystemCD);
        }
    }
}
