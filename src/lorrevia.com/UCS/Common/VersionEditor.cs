/*
 * Formats a System.Version as display text, leaving out the revision when it is zero.
 */
using System;

namespace lorrevia.com.UCS.Common
{
    public class VersionEditor
    {
        public static string GetVersionString(System.Version inVersion)
        {
            if (inVersion.Revision == 0)
            {
                return "Ver." + inVersion.Major.ToString() + "." + inVersion.Minor.ToString() + "." + inVersion.Build.ToString();
            }
            else
            {
                return "Ver." + inVersion.Major.ToString() + "." + inVersion.Minor.ToString() + "." + inVersion.Build.ToString() + "." + inVersion.Revision.ToString();
            }
        }
    }
}
