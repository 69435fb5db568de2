/*
 * Tests the shared UCS library classes in-process. They cover CSV message and calendar rows,
 * calendar checks, argument parsing for the calendar and send commands, the send-count file, API
 * retry control and environment checks. The constructor writes the INI files these classes read
 * and clears the static fields s_INIRelayENV and s_INISendCommand afterwards. Tests that replace
 * EXEArguments.CommandLineArguments or Console.In rely on Dispose to restore them. doAssertError
 * identifies an ErrorException by the text of a resource message key, so tests check which message
 * was raised rather than its wording.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;
using lorrevia.com.UCS.Relay.Common;
using lorrevia.com.UCS.Resource;
using lorrevia.com.UCS.Rest;
using Xunit;

namespace lorrevia.Tests
{
    public class UCSLibraryTests : IDisposable
    {
        /// <summary>
        /// Minimal console that supplies the resource whose messages the error checks compare
        /// against; Run does nothing because no test calls it.
        /// </summary>
        private class TestConsole : ConsoleBase
        {
            public TestConsole() : base(UCSEnvironments.SystemCD, new UCSResource("Test"), false) { }
            public override void Run() { }
        }

        /// <summary>
        /// Empty subclass, so the tests exercise MyArgumentsBase's own parsing and defaults.
        /// </summary>
        private class CalendarArguments : MyArgumentsBase { }

        private readonly TestConsole m_Console = new TestConsole();

        public UCSLibraryTests()
        {
            TestEnvironment.WriteINI("UCSRelay.ini", "RelayURL=http://127.0.0.1:9", "RelayUser=relay", "RelayPassword=secret", "PrimaryOwnerCD=OWNER1");
            TestEnvironment.WriteINI("UCSAgent.ini", "OwnerID=0123", "IsMultiInstanceNode=False", "UseCustomWatch=True");
            // These limits drive the expectations below: SendInfo allows 2 calls, the subject 10
            // UTF-8 bytes with ~ as overflow, the body 12 bytes, and 2 retries 1 ms apart.
            TestEnvironment.WriteINI("UCSSendCommand.ini", "; send commands", "SendInfoMaximumCount=2", "API_MaximumByteLengthInUTF8__Subject=10",
                "API_OverflowString_Subject=~", "API_MaximumByteLengthInUTF8_Body=12", "API_MaximumRetry=2", "API_RetryIntervalMilliseconds=1");
            // Each test starts without a call-times file, so no earlier SendInfo calls are
            // counted.
            TestEnvironment.DeleteINI("UCSSendCommand_SendInfo.ini");
            // Cleared after the files are written, so later reads see these settings and not those
            // of an earlier test.
            TestEnvironment.ResetStatic(typeof(INIRelayENV), "s_INIRelayENV");
            TestEnvironment.ResetStatic(typeof(INISendCommand), "s_INISendCommand");
        }

        public void Dispose()
        {
            EXEArguments.CommandLineArguments = new string[0];
            // Tests replace standard input with StringReaders; this restores the real one.
            Console.SetIn(new StreamReader(Console.OpenStandardInput()));
        }

        private string doMessage(string inKey)
        {
            return m_Console.MyResource.GetMessage(inKey);
        }

        private void doAssertError(string inKey, Action inAction)
        {
            Assert.Contains(doMessage(inKey), Assert.Throws<ErrorException>(inAction).Message);
        }

        [Fact]
        public void MessageCSV_HeaderAndRecordRoundTrip()
        {
            // Four fields give the owner, date, from time and to time; five add a separate to
            // date.
            Assert.Equal("OWNER1,20240301,0900,1800", new CSVMessageHeader("OWNER1", "20240301", "0900", "1800").CSVString);
            CSVMessageHeader header = new CSVMessageHeader(new CSVMessageHeader("OWNER1", "20240301", "0900", "20240302", "1800").CSVString);
            Assert.Equal(new[] { "OWNER1", "20240301", "0900", "20240302", "1800" },
                new[] { header.TargetOwnerCD, header.TargetFromDate, header.TargetFromTime, header.TargetToDate, header.TargetToTime });
            // The to time covers its whole minute, so 1800 ends at 18:00:59.999 local time, while
            // the from time starts at second zero.
            Assert.Equal(new DateTime(2024, 3, 2, 18, 0, 59, 999), header.TargetToTime_UTC.DateTime.ToLocalTime());
            Assert.Equal(new DateTime(2024, 3, 1, 9, 0, 0), header.TargetFromTime_UTC.DateTime.ToLocalTime());
            // Three fields are too few.
            Assert.Throws<UserException>(() => new CSVMessageHeader("OWNER1,20240301,0900"));

            JsonMessage message = new JsonMessage
            {
                CreateTime = JsonBase.GetTimeNumber(new UTCDateTime("20240301090000123")), CreateSequence = 2, MessageID = "M1", NodeID = "N1",
                InstanceID = "I1", MessageType = MessageTypeCode.Monitor_Warning, OccurrenceReason = OccurrenceReasonCode.Recovered,
                MessageStatus = MessageStatusCode.UnConfirmed, MonitorType = MonitorTypeCode.DiskSpace, OccurredTime = JsonBase.GetTimeNumber(new UTCDateTime("20240301085959000")),
                MessageCD = "C1", Subject = "disk, \"full\"", Body = "line1\r\nline2\\n",
            };
            // Subject holds a comma and quotes and Body holds a CR LF, yet the record stays on one
            // line.
            string line = new CSVMessageRecord(message, "NODE1", "inst").CSVString;
            Assert.DoesNotContain("\n", line);
            CSVMessageRecord record = new CSVMessageRecord(line);
            // The 15 fields are the two times, CreateSequence, MessageID, NodeID, NodeCD,
            // InstanceID, InstanceName, the four codes, MessageCD, Subject and Body.
            Assert.Equal(15, new CSV(line, CSV.StringStyle.AllLine).Items.Length);
            Assert.Equal("20240301090000123", record.CreateTime.SaveDateTimeWithMillisec);
            Assert.Equal("20240301085959000", record.OccurredTime.SaveDateTimeWithMillisec);
            // Reading the line back restores every value, and the real line break and the literal
            // backslash-n in Body come back as different text.
            Assert.Equal(new object[] { 2, "M1", "N1", "NODE1", "I1", "inst", MessageTypeCode.Monitor_Warning, OccurrenceReasonCode.Recovered, MessageStatusCode.UnConfirmed, MonitorTypeCode.DiskSpace, "C1", "disk, \"full\"", "line1\r\nline2\\n" },
                new object[] { record.CreateSequence, record.MessageID, record.NodeID, record.NodeCD, record.InstanceID, record.InstanceName, record.MessageType, record.OccurrenceReason, record.MessageStatus, record.MonitorType, record.MessageCD, record.Subject, record.Body });
            // A 16th field or an unreadable time is refused.
            Assert.Throws<UserException>(() => new CSVMessageRecord(line + ",extra"));
            Assert.Throws<UserException>(() => new CSVMessageRecord(line.Replace("20240301090000123", "x")));
        }

        [Fact]
        public void CSVMonth_ReadsAndWritesRows()
        {
            // A row is the two-digit month followed by its holiday days; writing it back keeps the
            // two-digit form.
            CSVMonth month = new CSVMonth("03,05,21");
            Assert.Equal(3, month.JsonCalendar_Month.Month);
            Assert.Equal(new[] { 5, 21 }, month.JsonCalendar_Month.Holidays);
            Assert.Equal("03,05,21", new CSVMonth(month.JsonCalendar_Month).CSVString);
            Assert.Empty(new CSVMonth("12").JsonCalendar_Month.Holidays);
            // The error message quotes the row it could not read.
            Assert.Contains("03,x5", Assert.Throws<UserException>(() => new CSVMonth("03,x5")).Message);
            Assert.Throws<UserException>(() => new CSVMonth(""));
        }

        [Fact]
        public void JsonCalendar_CheckRules()
        {
            // Every calendar built here also holds a December entry, so month 12 in the first
            // entry makes a duplicate month.
            Func<int, int, int[], JsonCalendar> calendar = (year, month, days) => new JsonCalendar
            {
                Year = year, Months = new[] { new JsonCalendar_Month { Month = month, Holidays = days }, new JsonCalendar_Month { Month = 12, Holidays = new int[0] } },
            };
            // 2024 is a leap year, so 29 February passes; in 2025 it fails.
            calendar(2024, 2, new[] { 29 }).Check();
            Assert.Throws<UserException>(() => calendar(2025, 2, new[] { 29 }).Check());
            Assert.Throws<UserException>(() => calendar(2025, 13, new int[0]).Check());
            Assert.Throws<UserException>(() => calendar(2025, 12, new int[0]).Check());
            // A day listed twice fails, and so does the year 1800.
            Assert.Throws<UserException>(() => calendar(2025, 1, new[] { 3, 3 }).Check());
            Assert.Throws<UserException>(() => calendar(1800, 1, new int[0]).Check());
        }

        [Fact]
        public void CalendarArguments_DefaultsAndErrors()
        {
            // The lower-case %calendarcd% shows that placeholders in the file name are matched
            // regardless of case.
            EXEArguments.CommandLineArguments = new[] { "-c", "CAL1", "-cf", "%OwnerCD%_%calendarcd%_%Year%.csv" };
            CalendarArguments arguments = new CalendarArguments();
            // Without -o the owner comes from PrimaryOwnerCD in UCSRelay.ini, and the URI form
            // prefixes it with cd@. Without -y the year is the current UTC year.
            Assert.Equal("OWNER1", arguments.OwnerCD);
            Assert.Equal("cd@OWNER1", arguments.OwnerCD_URI);
            Assert.Equal(DateTime.UtcNow.Year, arguments.Year);
            Assert.Equal("OWNER1_CAL1_" + DateTime.UtcNow.Year + ".csv", arguments.CSVFileInfo.Name);

            // Each set lacks the required -c or -cf, or gives an invalid calendar CD, owner or
            // year, or an unknown option.
            foreach (string[] bad in new[] { new[] { "-cf", "a.csv" }, new[] { "-c", "CAL1" }, new[] { "-c", "CAL 1", "-cf", "a.csv" },
                new[] { "-c", "CAL1", "-cf", "a.csv", "-o", "bad/owner" }, new[] { "-c", "CAL1", "-cf", "a.csv", "-y", "20x5" },
                new[] { "-c", "CAL1", "-cf", "a.csv", "-y", "1899" }, new[] { "-c", "CAL1", "-cf", "a.csv", "-q", "1" } })
            {
                EXEArguments.CommandLineArguments = bad;
                Assert.Throws<EXEArgumentsErrorException>(() => new CalendarArguments());
            }

            TestEnvironment.WriteINI("UCSRelay.ini", "RelayURL=not a url", "RelayUser=relay", "RelayPassword=secret");
            TestEnvironment.ResetStatic(typeof(INIRelayENV), "s_INIRelayENV");
            EXEArguments.CommandLineArguments = new[] { "-c", "CAL1", "-cf", "a.csv" };
            // An unusable relay URL is reported as a plain UserException; IsType rejects the
            // subclasses that ThrowsAny would accept.
            Assert.IsType<UserException>(Assert.ThrowsAny<UserException>(() => new CalendarArguments()));
        }

        [Fact]
        public void SendCommandArguments_InputFormsAndErrors()
        {
            // With no arguments the message is read from standard input.
            Console.SetIn(new StringReader("from stdin"));
            Assert.Equal("from stdin", new SendCommandArguments(new string[0], m_Console).Message);
            // A lone -m with no value is taken as the message text itself.
            Assert.Equal("-m", new SendCommandArguments(new[] { "-m" }, m_Console).Message);

            // Sets the static argument list and passes the same array to the constructor for each
            // case.
            Func<string[], SendCommandArguments> parse = args => { EXEArguments.CommandLineArguments = args; return new SendCommandArguments(args, m_Console); };
            Assert.Equal("hello", parse(new[] { "-m", "hello", "-l", "OWNER" }).Message);
            // -t base64 decodes the -m value into UTF-8 bytes.
            Assert.Equal("日本", parse(new[] { "-m", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("日本")), "-t", "base64" }).Message);
            string file = Path.Combine(TestEnvironment.Folder, "message.txt");
            File.WriteAllText(file, "from file");
            Assert.Equal("from file", parse(new[] { "-f", file }).Message);
            Console.SetIn(new StringReader("piped"));
            // -f *IN reads the message from standard input instead of a file.
            Assert.Equal("piped", parse(new[] { "-f", "*IN" }).Message);

            // The keys in order are for an unknown -t type, no message, bad base64, an unknown -l
            // level, a missing file, an unknown encoding and a message of white space only.
            doAssertError("C800", () => parse(new[] { "-m", "x", "-t", "hex" }));
            doAssertError("C810", () => parse(new[] { "-t", "plain" }));
            doAssertError("C820", () => parse(new[] { "-m", "%%%", "-t", "base64" }));
            doAssertError("C830", () => parse(new[] { "-m", "x", "-l", "world" }));
            doAssertError("C840", () => parse(new[] { "-f", file + ".none" }));
            doAssertError("C850", () => parse(new[] { "-f", file, "-e", "EBCDIC" }));
            doAssertError("C890", () => parse(new[] { "-m", " \r\n\t" }));
        }

        [Fact]
        public void SendCommandArgumentsExAndAPI_DefaultsChecksAndLimits()
        {
            // The subject is trimmed, -l accepts any case, and the notification CD is upper-cased.
            // The CD must match the pattern given as the third argument.
            EXEArguments.CommandLineArguments = new[] { "-s", " Subject ", "-m", "body", "-l", "Owner" };
            SendCommandArgumentsEx ex = new SendCommandArgumentsEx(m_Console, "9300-050-d", "^9300-");
            Assert.Equal(new[] { "9300-050-D", "Subject", "body" }, new[] { ex.NotificationCD, ex.Subject, ex.Message });
            Assert.Equal(SendCommandArgumentsEx.LevelTypeCode.owner, ex.LevelType);
            doAssertError("C892", () => new SendCommandArgumentsEx(m_Console, "9200-030-C", "^9300-"));
            // C892 also covers a CD with 50 in place of 050, even when the pattern is empty.
            doAssertError("C892", () => new SendCommandArgumentsEx(m_Console, "9300-50-D", ""));
            // Without -s the subject is missing, which gives C891.
            EXEArguments.CommandLineArguments = new[] { "-m", "body" };
            doAssertError("C891", () => new SendCommandArgumentsEx(m_Console, "9300-050-D", ""));

            EXEArguments.CommandLineArguments = new[] { "-n", "NODE1", "-s", "%MessageCD% 日本語です", "-m", "0123456789abcdef" };
            // %MessageCD% stays as plain text in the subject. The 10-byte limit cuts the subject
            // to 9 characters plus the one-byte ~. The 12-byte body limit keeps 9 digits plus …,
            // which takes 3 bytes in UTF-8.
            SendCommandArgumentsAPI api = new SendCommandArgumentsAPI(m_Console, "9300-050-D", "");
            // Without -o the owner comes from PrimaryOwnerCD in the relay INI.
            Assert.Equal(new[] { "OWNER1", "cd@OWNER1", "NODE1", "9300-050-D" }, new[] { api.OwnerCD, api.OwnerCD_URI, api.NodeCD, api.NotificationCD });
            Assert.Equal("%MessageC~", api.Subject);
            Assert.Equal("012345678…", api.Message);
            Console.SetIn(new StringReader("stdin body"));
            // Without -m the body is read from standard input, and without -n NodeCD is empty.
            EXEArguments.CommandLineArguments = new[] { "-o", "OWNER2" };
            api = new SendCommandArgumentsAPI(m_Console, "9300-050-D", "");
            Assert.Equal(new[] { "OWNER2", "", "stdin body" }, new[] { api.OwnerCD, api.NodeCD, api.Message });

            // C893 is for an owner with a space, C894 for such a node and C892 for -c; an INI file
            // that does not exist gives a UserException.
            EXEArguments.CommandLineArguments = new[] { "-o", "bad owner", "-m", "x" };
            doAssertError("C893", () => new SendCommandArgumentsAPI(m_Console, "9300-050-D", ""));
            EXEArguments.CommandLineArguments = new[] { "-n", "bad node", "-m", "x" };
            doAssertError("C894", () => new SendCommandArgumentsAPI(m_Console, "9300-050-D", ""));
            EXEArguments.CommandLineArguments = new[] { "-c", "x", "-m", "x" };
            doAssertError("C892", () => new SendCommandArgumentsAPI(m_Console, "9300-050-D", ""));
            EXEArguments.CommandLineArguments = new[] { "-ini", "none.ini", "-m", "x" };
            Assert.Throws<UserException>(() => new SendCommandArgumentsAPI(m_Console, "9300-050-D", ""));
        }

        [Fact]
        public void WaitCommandSend_CallTimesAgainstLimit()
        {
            // Two earlier calls, 61 and 5 minutes ago, set against a maximum of 2.
            TestEnvironment.WriteINI("UCSSendCommand_SendInfo.ini", "CallTimes=" + new UTCDateTime(DateTime.UtcNow.AddMinutes(-61)).SaveDateTimeWithMillisec,
                "CallTimes=" + new UTCDateTime(DateTime.UtcNow.AddMinutes(-5)).SaveDateTimeWithMillisec);
            using (WaitCommandSend wait = new WaitCommandSend(CommandNameCode.SendInfo))
            {
                // Only the recent call counts, so one more call is allowed. Save records this
                // call, and the file is expected to hold two lines afterwards.
                Assert.True(wait.CheckCallTimes());
                Assert.Equal(2, wait.MaximumCount);
                wait.Save();
            }
            Assert.Equal(2, File.ReadAllLines(Path.Combine(TestEnvironment.Folder, "UCSSendCommand_SendInfo.ini")).Length);
            using (WaitCommandSend wait = new WaitCommandSend(CommandNameCode.SendInfo))
            {
                // Now both entries count, and the limit is reached.
                Assert.False(wait.CheckCallTimes());
            }

            // Saving keeps the comment line first, writes the values that were set and adds no
            // line for SendErrorMaximumCount, which was never set.
            INISendCommand.INIInstance.SendInfoMaximumCount = 2;
            INISendCommand.INIInstance.SendWarningMaximumCount = 7;
            INISendCommand.INIInstance.Save();
            string[] lines = File.ReadAllLines(Path.Combine(TestEnvironment.Folder, "UCSSendCommand.ini"));
            Assert.Contains("SendInfoMaximumCount=2", lines);
            Assert.Contains("SendWarningMaximumCount=7", lines);
            Assert.DoesNotContain(lines, x => x.StartsWith("SendErrorMaximumCount"));
            Assert.Equal("; send commands", lines[0]);
        }

        [Fact]
        public void SendCommandAPIControl_RetryControl()
        {
            int calls = 0;
            // BadRequest responses carry an ErrorCD and a Description in the body; other statuses
            // carry an empty object.
            Func<HttpStatusCode, UCSResultInfo> result = status => new UCSResultInfo("GET", "/api", status, status == HttpStatusCode.BadRequest ? "{\"ErrorCD\":9202,\"Description\":\"no owner\"}" : "{}");
            using (SendCommandAPIControl control = new SendCommandAPIControl(m_Console, new INIRelayENV()))
            {
                Assert.Equal(HttpStatusCode.OK, control.CallAPI_RetryControl(client => { calls++; return result(HttpStatusCode.OK); }).HttpStatus);
                // A BadRequest that is returned rather than thrown comes back to the caller, with
                // ErrorCD 9202 read as GetOwner_SpecifiedOwnerCDDoNotExist.
                Assert.Equal(ErrorCodeCode.GetOwner_SpecifiedOwnerCDDoNotExist, control.CallAPI_RetryControl(client => result(HttpStatusCode.BadRequest)).BadRequest_ErrorCD);

                calls = 0;
                // A thrown BadRequest becomes SendCommandAPIControlBadRequest carrying the
                // description, after a single call with no retry.
                Assert.Contains("no owner", Assert.Throws<SendCommandAPIControlBadRequest>(() => control.CallAPI_RetryControl(client => { calls++; throw result(HttpStatusCode.BadRequest).BRGRestException; })).Message);
                Assert.Equal(1, calls);
                calls = 0;
                // A thrown Unauthorized is not retried either.
                Assert.Throws<SendCommandAPIControlException>(() => control.CallAPI_RetryControl(client => { calls++; throw result(HttpStatusCode.Unauthorized).BRGRestException; }));
                Assert.Equal(1, calls);
                calls = 0;
                // A returned server error is retried. With API_MaximumRetry=2 that makes the first
                // call plus two retries, 3 calls in all, and then RetryOver.
                Assert.Contains("RetryOver", Assert.Throws<SendCommandAPIControlException>(() => control.CallAPI_RetryControl(client => { calls++; return result(HttpStatusCode.InternalServerError); })).Message);
                Assert.Equal(3, calls);
            }
        }

        [Fact]
        public void CommandEnvironments_ChecksAndShrinkMessage()
        {
            // Passes with the constructor's UCSAgent.ini, which has OwnerID and
            // UseCustomWatch=True.
            CommandEnvironments.Check_Custom(m_Console.MyResource);
            // A multi-instance node gives C998 from CheckAgentRunning, a missing UseCustomWatch
            // gives C996 and a missing OwnerID gives C999.
            TestEnvironment.WriteINI("UCSAgent.ini", "OwnerID=0123", "IsMultiInstanceNode=True");
            Assert.Equal(doMessage("C998"), Assert.Throws<UserException>(() => CommandEnvironments.CheckAgentRunning(m_Console.MyResource)).Message);
            TestEnvironment.WriteINI("UCSAgent.ini", "OwnerID=0123");
            Assert.Equal(doMessage("C996"), Assert.Throws<UserException>(() => CommandEnvironments.Check_Custom(m_Console.MyResource)).Message);
            TestEnvironment.WriteINI("UCSAgent.ini", "UseCustomWatch=True");
            Assert.Equal(doMessage("C999"), Assert.Throws<UserException>(() => CommandEnvironments.Check_Custom(m_Console.MyResource)).Message);
            // Trims both ends, drops the line breaks and turns the tab and space between b and c
            // into one space.
            Assert.Equal("ab c", CommandEnvironments.ShrinkMessage(" a\r\nb\t c\n "));
        }
    }
}
