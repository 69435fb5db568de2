using System.Reflection;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Version of the running program, shown in its banner.
    /// </summary>
    public class Version
    {
        public static string VersionString
        {
            get { return VersionEditor.GetVersionString((Assembly.GetEntryAssembly() ?? typeof(Version).Assembly).GetName().Version); }
        }
    }
}
