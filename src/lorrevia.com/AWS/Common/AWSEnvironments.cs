/*
 * Exposes the system code AWS and lazily creates one shared BRGEnvironments for it, which
 * INIAWSEnvironments uses to find its INI folder.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.AWS.Common
{
    /// <summary>
    /// .NET FrameworkのSystem.Environmentで保持していない情報を保持するクラス
    /// </summary>
    public class AWSEnvironments
    {
        private static BRGEnvironments s_BRGEnvironments;

        /// <summary>
        /// システム名
        /// </summary>
        public static string SystemCD { get { return "AWS"; } }

        /// <summary>
        /// BRGEnvironments情報を返す
        /// </summary>
        public static BRGEnvironments BRGEnvironments
        {
            get
            {
                // Created on first access and then reused for the rest of the process.
                if (s_BRGEnvironments == null)
                {
                    s_BRGEnvironments = new BRGEnvironments(SystemCD);
                }
                return s_BRGEnvironments;
            }
        }
    }
}
