using System;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Resource;

namespace StatsDownload
{
    /// <summary>
    /// プログラムのエントリ
    /// </summary>
    class Program
    {
        /// <summary>
        /// 名称
        /// </summary>
        public const string c_MyName = "StatsDownload";

        /// <summary>
        /// SystemCD
        /// </summary>
        private static string s_SystemCD;
        /// <summary>
        /// Resource
        /// </summary>
        private static ResourceBase s_Resource;

        /// <summary>
        /// エントリポイント
        /// </summary>
        /// <param name="args"></param>
        static void Main(string[] args)
        {
            // Read before the try block, so the outer handler can use them when logging.
            s_SystemCD = UCSEnvironments.SystemCD;
            s_Resource = new UCSResource(c_MyName);

            try
            {
                // メイン処理を実行
                // Exceptions that escape Run_Control end the process with exit code 16, the same
                // as Run's own failures.
                new Exec1(s_SystemCD, s_Resource, false).Run_Control();
            }
            // 未定義の異常
            catch (Exception ex)
            {
                ConsoleBase.WriteExceptionMessage(true, s_SystemCD, s_Resource, ex);
                Environment.ExitCode = 16;
            }
        }
    }
}
