/*
 * Entry point: reads the system code and this program's message resource, then runs Exec1 through
 * Run_Control; anything escaping it is logged and sets exit code 16.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Resource;

namespace SendInfoAPI
{
    /// <summary>
    /// The library's example: sends one information notification to the center.
    /// </summary>
    class Program
    {
        public const string c_MyName = "SendInfoAPI";
        private static string s_SystemCD;
        private static ResourceBase s_Resource;

        private static void Main(string[] args)
        {
            s_SystemCD = UCSEnvironments.SystemCD;
            s_Resource = new UCSResource(c_MyName);
            try
            {
                new Exec1(s_SystemCD, s_Resource, false).Run_Control();
            }
            catch (Exception err)
            {
                // The system code and resource are set before the try block, so this handler can
                // use them to log.
                ConsoleBase.WriteExceptionMessage(true, s_SystemCD, s_Resource, err);
                Environment.ExitCode = 16;
            }
        }
    }
}
