/*
 * Checks the preconditions for running tool commands and throws UserException with a resource
 * message when one fails. Check_Custom runs the checks in a fixed order: owner ID, then agent
 * service, then the custom watch setting. The first failing condition therefore decides which
 * message is shown.
 */
using System;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// .Toolsのコマンド実行可能な条件．
    /// </summary>
    public class CommandEnvironments
    {
        #region 以下は実行可能条件が満たされない場合のエラーメッセージコード
        // 値はUCSResource.resxに記載のキー

        /// <summary> UCSCustomWatchを使っていない
        ///   </summary>
        private const string c_C996 = "C996";

        /// <summary> エージェントがスレーブ時に動かしている
        ///   </summary>
        private const string c_C998 = "C998";

        /// <summary> UCSToolsの利用者IDが設定されていない
        /// </summary>
        private const string c_C999 = "C999";
        #endregion

        /// <summary>
        /// UCSToolsの実行可能チェック。
        /// </summary>
        public static void Check(ResourceBase inResource)
        {
            // Running without an owner ID is refused before anything else.
            if (string.IsNullOrEmpty(INIAgentENV.OwnerID))
            {
                throw new UserException(inResource.GetMessage(c_C999));
            }
        }

        /// <summary>
        /// UCSAgent確認。
        /// </summary>
        /// <param name="inResource"></param>
        public static void CheckAgentRunning(ResourceBase inResource)
        {
            // Single-instance nodes skip this check. On a multi-instance node, the watch service
            // must report the running state, and any other status fails.
            if (! INIAgentENV.IsMultiInstanceNode)
            {
                return;
            }
            if (NTService.GetNTService(BRGEnvironments_Service.UCSWatchSRV).Status
                != NTService.NTServiceStatus.running
                )
            {
                throw new UserException(inResource.GetMessage(c_C998));
            }
        }

        /// <summary>
        /// ひとつの文字列に詰める
        /// </summary>
        /// <param name="inMessage"></param>
        public static string ShrinkMessage(string inMessage)
        {
            // Removes line breaks and tabs wherever they appear and trims both ends, while inner
            // spaces stay; "a\r\n b\t" becomes "a b".
            return inMessage
                .Replace(Environment.NewLine, string.Empty)
                .Replace("\r", string.Empty)
                .Replace("\n", string.Empty)
                .Replace("\t", string.Empty)
                .Trim();
        }

        /// <summary>
        /// CustomWatch通知実行可能チェック。
        /// </summary>
        public static void Check_Custom(ResourceBase inResource)
        {
            Check(inResource);
            CheckAgentRunning(inResource);
            // Reached only after the owner and agent checks pass.
            if (! INIAgentENV.UseCustomWatch)
            {
                throw new UserException(inResource.GetMessage(c_C996));
            }
        }
    }
}
