/*
 * Registers one year's calendar for an owner through the REST service, as a single console run.
 * Run prints a version banner and parses and checks the command-line arguments. It then reads the
 * CSV file, turning each non-blank line into one month entry, checks the assembled calendar and
 * posts it inside a WaitCommandAdmin scope. Each kind of failure is logged, printed in red and
 * given an exit code: 12 for argument errors and 16 for everything else.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;
using lorrevia.com.UCS.Relay.Common;
using lorrevia.com.UCS.Rest;
using lorrevia.com.UCS.Resource;
using System;
using System.Collections.Generic;

namespace SetCalendar
{
    public class Exec1: ConsoleBase
    {
        /// <summary>
        /// 引数
        /// </summary>
        public MyArguments MyArguments { get; private set; }
        /// <summary>
        /// 実行クラス
        /// </summary>
        /// <param name="inSystemCD"></param>
        /// <param name="inResource"></param>
        /// <param name="inWriteEventLog"></param>
        public Exec1(string inSystemCD, ResourceBase inResource, bool inWriteEventLog) : base(inSystemCD, inResource, inWriteEventLog) { }

        public override void Run()
        {
            try
            {
                #region バージョン等表示
                ConsoleCommon.WriteLine("*** SetCalendar " + lorrevia.com.UCS.Common.Version.VersionString + " ***", ConsoleColor.White);
                Console.WriteLine();
                #endregion バージョン等表示
                #region 引数エラーチェック
                // Building MyArguments parses the arguments and checks that the CSV file exists.
                // It throws EXEArgumentsErrorException on bad input, which the first catch turns
                // into exit code 12.
                this.MyArguments = new MyArguments();
                #endregion 引数エラーチェック
                using (new WaitCommandAdmin())
                {
                    #region 固有処理
                    var mArgs = this.MyArguments;
                    var jCalendar = new JsonCalendar();
                    jCalendar.CalendarName = mArgs.CalendarName;
                    jCalendar.Year = mArgs.Year;
                    var liMonth = new List<JsonCalendar_Month>();
                    // FileShare.ReadWrite lets the CSV be opened even while another process has it
                    // open for reading or writing.
                    using (TextReader tr = new TextReader(mArgs.CSVFileInfo.FullName, System.IO.FileShare.ReadWrite, System.Text.Encoding.UTF8))
                    {
                        while (tr.Read())
                        {
                            var line = tr.Line.Trim();
                            // Blank and whitespace-only lines are skipped, and the months keep the
                            // order of the remaining lines in the file.
                            if (string.IsNullOrEmpty(line)) {continue; }
                            liMonth.Add(new CSVMonth(line).JsonCalendar_Month);
                        }
                    }
                    jCalendar.Months = liMonth.ToArray();
                    jCalendar.Check();
                    using (var client = INIRelayENV.INIInstance.GetUCSRestClient())
                    {
                        // With this set, a 400 response throws instead of returning.
                        client.BadRequest2Throw = true;
                        // The request path is built from the owner code and calendar code in the
                        // arguments, and the whole calendar is sent in one POST.
                        client.Post(string.Format("/api/2014-11-23/Owners/{0}/Calendars/{1}", mArgs.OwnerCD_URI, mArgs.CalendarCD), jCalendar);
                    }
                    Console.WriteLine();
                    // These lines run only after Post returns without throwing, so the completion
                    // message and "Complete!" follow a finished upload.
                    WriteInformationMessage(1000, mArgs.CompleteMessage);
                    #endregion 固有処理
                    ConsoleCommon.WriteLine("Complete!", ConsoleColor.Cyan);
                }
            }
            catch (EXEArgumentsErrorException argsErr)
            {
                Console.WriteLine();
                WriteErrorMessage(9998, argsErr.Message);
                ConsoleCommon.WriteLine_Error(MyResource.GetMessage(9998, argsErr.Message), ConsoleColor.Red);
                Environment.ExitCode = 12;
            }
            catch (UserException userErr)
            {
                Console.WriteLine();
                WriteErrorMessage(9999, userErr.Message);
                ConsoleCommon.WriteLine_Error(MyResource.GetMessage(9999, userErr.Message), ConsoleColor.Red);
                Environment.ExitCode = 16;
            }
            catch (Exception exc)
            {
                // This catch must stay last, because C# rejects a general catch placed before a
                // more specific one. Any other failure is logged with its details and exits with
                // 16.
                Console.WriteLine();
                WriteExceptionMessage(exc);
                ConsoleCommon.WriteLine_Error(exc.Message, ConsoleColor.Red);
                Environment.ExitCode = 16;
            }
        }
    }
}
