using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Where the UCS tools keep their INI files.
    /// </summary>
    public static class INISystem
    {
        public static string INIFileFolderPath
        {
            get { return new BRGEnvironments(UCSEnvironments.SystemCD).INIFileFolderPath; }
        }
    }
}
