using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Settings of the UCS agent of this machine, read from UCSAgent.ini at each use.
    /// </summary>
    public static class INIAgentENV
    {
        private const string c_FileName = "UCSAgent.ini";

        /// <summary>
        /// The owner the agent is registered for; empty when not set.
        /// </summary>
        public static string OwnerID { get { return doGetINIFileItem("OwnerID").GetStringSingleValue(string.Empty); } }
        public static bool IsMultiInstanceNode { get { return doGetBool("IsMultiInstanceNode"); } }
        public static bool UseCustomWatch { get { return doGetBool("UseCustomWatch"); } }

        private static INIFileItem doGetINIFileItem(string inKey)
        {
            return new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false)[inKey];
        }

        private static bool doGetBool(string inKey)
        {
            bool value;
            return bool.TryParse(doGetINIFileItem(inKey).GetStringSingleValue(bool.FalseString), out value) && value;
        }
    }
}
