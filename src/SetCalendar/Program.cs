/*
 * Starts the command by building the system code and message resource, then hands control to
 * Exec1.Run_Control. Anything that escapes it is written out and sets exit code 16.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Resource;
using System;

namespace SetCalendar
{
    class Program
    {
        public const string c_MyName = "SetCalendar";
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
                ConsoleBase.WriteExceptionMessage(true, s_SystemCD, s_Resource, err);
                Environment.ExitCode = 16;
            }
        }
    }
}
