/*
 * Exports one owner's message customizations to a CSV file. Program.Main builds an Exec1 and hands
 * control to it. Exec1.Run parses the command line through Exec1Arguments and requests the owner's
 * MessageCustomizes from the relay REST API. It then writes one ExportRecord CSV string per entry
 * to the chosen output file. The relay settings object is created once and shared by Exec1 and
 * Exec1Arguments, and failures go to the console and the message log with exit code 12 for
 * argument errors and 16 for the rest.
 */
namespace GetMessageCustomizes {
    using lorrevia.com.Bridge.Common;
    using lorrevia.com.Bridge.DB;
    using lorrevia.com.UCS.Common;
    using lorrevia.com.UCS.Json;
    using lorrevia.com.UCS.Relay.Common;
    using lorrevia.com.UCS.Resource;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class Exec1 : ConsoleBase {
        /// <summary>
        /// Created on the first read of INIRelayENV and reused afterwards, so argument parsing and
        /// the REST client read the same settings instance.
        /// </summary>
        private static INIRelayENV s_INIRelayENV = null;
        public static INIRelayENV INIRelayENV {
            get {
                if (s_INIRelayENV == null) {
                    s_INIRelayENV = new INIRelayENV();
                }
                return s_INIRelayENV;
            }
        }
        public Exec1Arguments Exec1Arguments { get; private set; }
        public Exec1(string inSystemCD, ResourceBase inResource, bool inWriteEventLog) : base(inSystemCD, inResource, inWriteEventLog) {
        }

        public override void Run() {
            try {
                // バージョン情報をコンソールに出力する
                ConsoleCommon.WriteLine("*** " + Program.c_MyName + " " + lorrevia.com.UCS.Common.Version.VersionString + " ***", ConsoleColor.White);
                Console.WriteLine();

                // Parsed inside the try so that invalid options, a bad path or a declined
                // overwrite reach the catch blocks below instead of escaping Run.
                this.Exec1Arguments = new Exec1Arguments(this);

                using (new WaitCommandAdmin()) {
                    using (var v_UCSRestClient = INIRelayENV.GetUCSRestClient()) {
                        var v_UCSResultInfo = v_UCSRestClient.Get(string.Format("/api/2014-11-23/Owners/{0}/MessageCustomizes", Exec1Arguments.OwnerCD_URI));
                        // The status is checked and the body parsed before the output file is
                        // opened, so a failed request leaves an existing file untouched rather
                        // than truncated by FileMode.Create.
                        ErrorException.CheckHTTPStatus(v_UCSResultInfo);
                        JsonMessageCustomizes v_JsonMessageCustomizes = JsonMessageCustomizes.GetObject(v_UCSResultInfo.Content);
                        using (var v_Writer = new lorrevia.com.Bridge.Common.TextWriter(Exec1Arguments.OutputFileInfo.FullName, FileShare.ReadWrite, FileMode.Create, System.Text.Encoding.UTF8)) {
                            // Records are written in the order the response lists them; an empty
                            // list still leaves a created, empty file.
                            foreach (var x in v_JsonMessageCustomizes.MessageCustomizes) {
                                v_Writer.Write(new ExportRecord(x).CSVString);
                            }
                        }
                    }
                }
                Console.WriteLine();
                this.WriteInformationMessage(1000, new string[] { Exec1Arguments.OutputFileInfo.FullName });
                ConsoleCommon.WriteLine("Complete!", ConsoleColor.Cyan);
            } catch (EXEArgumentsErrorException ex) {
                Console.WriteLine();
                this.WriteErrorMessage(9998, new string[] { ex.Message });
                ConsoleCommon.WriteLine_Error(MyResource.GetMessage(9998, new string[] { ex.Message }), ConsoleColor.Red);
                // 12 marks command-line errors apart from the 16 set by the other two handlers.
                Environment.ExitCode = 12;
            } catch (UserException ex) {
                Console.WriteLine();
                this.WriteErrorMessage(9999, new string[] { ex.Message });
                ConsoleCommon.WriteLine_Error(MyResource.GetMessage(9999, new string[] { ex.Message }), ConsoleColor.Red);
                Environment.ExitCode = 16;
            } catch (Exception ex) {
                Console.WriteLine();
                this.WriteExceptionMessage(ex);
                ConsoleCommon.WriteLine_Error(ex.Message, ConsoleColor.Red);
                Environment.ExitCode = 16;
            }
        }
    }

    public class Exec1Arguments {
        public Exec1 Exec1 { get; private set; }
        private string m_OwnerCD = null;

        /// <summary>
        /// Prefixes the code with "cd@" for the request path, so owner code A01 becomes the path
        /// segment cd@A01.
        /// </summary>
        public string OwnerCD_URI {
            get {
                return "cd@" + m_OwnerCD;
            }
        }

        public string OwnerCD {
            get {
                return m_OwnerCD;
            }
        }

        private FileInfo m_OutputFileInfo = null;

        public FileInfo OutputFileInfo {
            get {
                return m_OutputFileInfo;
            }
        }

        public Exec1Arguments(Exec1 inExec1) {
            this.Exec1 = inExec1;
            // The settings are checked first because the -o entry below is seeded from
            // PrimaryOwnerCD.
            Exec1.INIRelayENV.CheckSetting2Throw();
            // -o is seeded with the configured primary owner code and -of with null, and the
            // parsed values are read back by key.
            var v_EXEArguments = new EXEArguments(new Dictionary<string, string>() {
                {"-o", Exec1.INIRelayENV.PrimaryOwnerCD },
                {"-of", null },
            });
            // Check_All writes the accepted code into m_OwnerCD, which OwnerCD and OwnerCD_URI
            // then expose.
            if (Code_OwnerCD.Check_All(v_EXEArguments["-o"], out m_OwnerCD) != Code_OwnerCD.CheckResultCode.OK) {
                throw new ErrorException("Invalid argument -o");
            }
            if (FileControl.CheckFilePath(v_EXEArguments["-of"], out m_OutputFileInfo) != CheckPathResultCode.OK) {
                throw new ErrorException("Invalid argument -of");
            }
            // Only an existing file triggers the prompt; index 1 is 'N' in the choice array, so
            // answering N cancels by throwing, while Y continues and the file is later recreated.
            if (OutputFileInfo.Exists) {
                ConsoleCommon.WriteLine("Specified file already exists.", ConsoleColor.Yellow);
                int v_index = ConsoleCommon.WriteReadKey_Index("Rewrite? [Y/N]", new char[] { 'Y', 'N' }, true);
                if (v_index == 1) {
                    throw new ErrorException("Cancel Operation");
                }
            }
        }
    }

    public class ExportRecord {
        public string CSVString { get; private set; }
        public ExportRecord(JsonMessageCustomize inJsonMessageCustomize) {
            // Four columns: message code, enable flag text, subject and body, with the body passed
            // through NewLine2Escape before it fills the last column.
            CSV v_CSV = new CSV(4);
            v_CSV[0] = inJsonMessageCustomize.MessageCD;
            v_CSV[1] = inJsonMessageCustomize.Enable.ToString();
            v_CSV[2] = inJsonMessageCustomize.Subject;
            v_CSV[3] = ConvertMethod.NewLine2Escape(inJsonMessageCustomize.Body);
            this.CSVString = v_CSV.Plain;
        }
    }

    internal class Program {
        public const string c_MyName = "GetMessageCustomizes";
        private static string s_SystemCD = null;
        private static ResourceBase s_Resource = null;

        private static void Main(string[] args) {
            s_SystemCD = UCSEnvironments.SystemCD;
            s_Resource = new UCSResource(c_MyName);
            try {
                // Errors from the Exec1 constructor or escaping Run_Control are logged here and
                // set exit code 16.
                new Exec1(s_SystemCD, s_Resource, false).Run_Control();
            } catch (Exception ex) {
                ConsoleBase.WriteExceptionMessage(true, s_SystemCD, s_Resource, ex);
                Environment.ExitCode = 16;
            }
        }
    }
}
