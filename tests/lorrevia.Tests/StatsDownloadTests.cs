/*
 * Runs the built StatsDownload.exe through the program copy in m_Program against a UCS center
 * process, and checks the CSV files it writes. The center's data holds one owner and one node with
 * instances. The constructor starts the center with that data and writes UCSRelay.ini pointing at
 * it before any test runs, and Dispose stops both. doRun always supplies the node, output folder
 * and file name, so each test adds only the options it checks. doReadLines reads a file back from
 * the folder that the path placeholders expand to.
 */
using System;
using System.IO;
using System.Linq;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using Xunit;

namespace lorrevia.Tests
{
    /// <summary>
    /// StatsDownload run as a user runs it (mono StatsDownload.exe ...) against the UCS center stand-in.
    /// </summary>
    public class StatsDownloadTests : IDisposable
    {
        /// <summary>
        /// File name pattern that the program expands for each file; the tests expect one file per
        /// instance and monitor type, e.g. N1_31_CPUBusy.csv.
        /// </summary>
        private const string c_FileName = "%NodeCD%_%InstanceID%_%MonitorType%.csv";
        /// <summary>
        /// InstanceID part of the file name that the program uses for samples of the node itself
        /// rather than of one of its instances (see the PhysicalMemory file).
        /// </summary>
        private const string c_NodeInstance = "00000000000000000000000000000000";

        private readonly UCSCenterProcess m_Center;
        private readonly ProgramCopy m_Program = new ProgramCopy();

        /// <summary>
        /// Samples are given as MonitorType, yyyyMMddHHmm and values. The expected file names tie
        /// 100 to CPUBusy, 110 to PhysicalMemory and 210 to DiskSpace. db1's fourth sample falls on
        /// 2025/03/02, so day runs for 20250301 leave it out. Instance 39 is flagged Unknown for
        /// the -uk test.
        /// </summary>
        public StatsDownloadTests()
        {
            // Node N1 (multi-instance): its own samples, instances db1 and db2, and an unknown one.
            m_Center = new UCSCenterProcess(
                "{ \"Users\": [ { \"User\": \"relay\", \"Password\": \"secret\" } ], \"Owners\": [ { \"OwnerID\": \"11\", \"OwnerCD\": \"O1\", \"Nodes\": [ "
                + "{ \"NodeID\": \"21\", \"NodeCD\": \"N1\", \"InstanceType\": 200, \"Samples\": [ " + doSample(110, "202503011000", 8, 4, 50) + " ], \"Instances\": [ "
                + "{ \"InstanceID\": \"31\", \"InstanceName\": \"db1\", \"Samples\": [ " + doSample(100, "202503011005", 10, 6, 3, 1) + ", "
                + doSample(100, "202503011035", 30, 18, 9, 3) + ", " + doSample(100, "202503011110", 50, 30, 15, 5) + ", "
                + doSample(100, "202503020900", 70, 40, 20, 10) + " ] }, "
                + "{ \"InstanceID\": \"32\", \"InstanceName\": \"db2\", \"Samples\": [ " + doSample(210, "202503011020", 100, 40, 60, 40) + " ] }, "
                + "{ \"InstanceID\": \"39\", \"InstanceName\": \"lost\", \"Unknown\": true, \"Samples\": [ " + doSample(100, "202503011000", 1, 1, 1, 1) + " ] } "
                + "] } ] } ] }");
            // The output folders use O1 for %OwnerCD%; O1 is the only owner in the data and the
            // primary owner given here.
            m_Program.WriteINI("UCSRelay.ini", m_Center.RelayINI("O1"));
        }

        public void Dispose()
        {
            m_Program.Dispose();
            m_Center.Dispose();
        }

        /// <summary>
        /// Builds one sample JSON object. inTime has minute precision, and the five zeros appended
        /// fill seconds and milliseconds, so 202503011005 becomes 20250301100500000 before it is
        /// turned into the JSON time number.
        /// </summary>
        private static string doSample(int inMonitorType, string inTime, params double[] inValues)
        {
            return "{ \"MonitorType\": " + inMonitorType + ", \"Time\": " + JsonBase.GetTimeNumber(new UTCDateTime(inTime + "00000"))
                + ", \"Values\": [ " + string.Join(", ", inValues) + " ] }";
        }

        /// <summary>
        /// Runs StatsDownload for node N1 into the folder Out/%YYYYMMDD%/%OwnerCD% of the program copy.
        /// </summary>
        private int doRun(params string[] inArguments)
        {
            // The fixed options come first and the test's own follow, so the bad-argument test can
            // treat inArguments[0] as the option it is checking.
            string[] arguments = new[] { "-n", "N1", "-fp", m_Program.PathOf(Path.Combine("Out", "%YYYYMMDD%", "%OwnerCD%")), "-fn", c_FileName };
            return m_Program.Run("StatsDownload.exe", null, arguments.Concat(inArguments).ToArray());
        }

        private string[] doReadLines(string inYYYYMMDD, string inFileName)
        {
            // %YYYYMMDD% and %OwnerCD% in the run's -fp have become the date given with -d and O1.
            return File.ReadAllLines(m_Program.PathOf(Path.Combine("Out", inYYYYMMDD, "O1", inFileName)));
        }

        [Fact]
        public void Day_HourlyRowsPerInstanceAndMonitorType_HeaderOnce_CreateReplaces_AppendExtends()
        {
            // Day run with a header: each hour gets one row holding the mean of that hour's
            // samples. db1's 10:05 (10,6,3,1) and 10:35 (30,18,9,3) give 10:00 as 20,12,6,2, while
            // 11:10 alone gives 11:00 as 50,30,15,5.
            Assert.Equal(0, doRun("-d", "20250301", "-h", "True", "-fm", "Create"));
            // The ordinal sort keeps the expected order independent of culture and file system.
            // The unknown instance 39 gets no file without -uk.
            Assert.Equal(new[] { "N1_" + c_NodeInstance + "_PhysicalMemory.csv", "N1_31_CPUBusy.csv", "N1_32_DiskSpace.csv" },
                Directory.GetFiles(m_Program.PathOf(Path.Combine("Out", "20250301", "O1"))).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToArray());
            string[] header = { "OwnerCD,OwnerID,NodeCD,NodeID,InstanceID,InstanceName,MonitorType,Date,Time,DataType,Busy(%),User(%),System(%),IOWait(%)" };
            string[] rows =
            {
                "O1,11,N1,21,31,db1,CPUBusy,2025/03/01,10:00,Hour,20,12,6,2",
                "O1,11,N1,21,31,db1,CPUBusy,2025/03/01,11:00,Hour,50,30,15,5",
            };
            Assert.Equal(header.Concat(rows), doReadLines("20250301", "N1_31_CPUBusy.csv"));
            Assert.Equal("O1,11,N1,21,32,db2,DiskSpace,2025/03/01,10:00,Hour,100,40,60,40", doReadLines("20250301", "N1_32_DiskSpace.csv")[1]);

            // Append with the header option on adds the same rows again below the existing ones
            // without writing a second header.
            Assert.Equal(0, doRun("-d", "20250301", "-h", "True", "-fm", "Append"));
            Assert.Equal(header.Concat(rows).Concat(rows), doReadLines("20250301", "N1_31_CPUBusy.csv"));

            // Create overwrites the file, so the doubled rows are gone.
            Assert.Equal(0, doRun("-d", "20250301", "-h", "True", "-fm", "Create"));
            Assert.Equal(header.Concat(rows), doReadLines("20250301", "N1_31_CPUBusy.csv"));
        }

        [Fact]
        public void Month_DailyRows_SimpleStyle_JapaneseHeader_ShiftJIS()
        {
            // Day 00 in 20250300 asks for the month, one row per day averaged over that day:
            // 2025/03/01 from 10, 30 and 50 gives 30, and 18, 9 and 3 likewise. Simple style drops
            // the owner, ID and DataType columns, -l ja switches the header, and -fe SJIS sets the
            // encoding.
            Assert.Equal(0, doRun("-d", "20250300", "-r", "Simple", "-l", "ja", "-fe", "SJIS", "-h", "True"));
            string expected = "ノードCD,インスタンス名,監視種類,日時,使用率(%),ユーザー(%),システム(%),I/O待ち(%)" + Environment.NewLine
                + "N1,db1,CPUBusy,2025/03/01,30,18,9,3" + Environment.NewLine
                + "N1,db1,CPUBusy,2025/03/02,70,40,20,10" + Environment.NewLine;
            // Comparing bytes checks the encoding as well as the line endings, which here are
            // Environment.NewLine.
            Assert.Equal(TextEncode.Shift_JIS.GetBytes(expected), File.ReadAllBytes(m_Program.PathOf(Path.Combine("Out", "20250300", "O1", "N1_31_CPUBusy.csv"))));
        }

        [Fact]
        public void MultiInstanceNode_WritesNodeInstance_UnknownInstancesOnlyWithUk()
        {
            // Without -h no header line is written, so the file holds only the data row. The
            // node's own sample has an empty InstanceID, the node CD as InstanceName and only the
            // three values it was given.
            Assert.Equal(0, doRun("-d", "20250301"));
            Assert.Equal(new[] { "O1,11,N1,21,,N1,PhysicalMemory,2025/03/01,10:00,Hour,8,4,50" }, doReadLines("20250301", "N1_" + c_NodeInstance + "_PhysicalMemory.csv"));
            // Instances flagged Unknown are left out by default.
            Assert.False(File.Exists(m_Program.PathOf(Path.Combine("Out", "20250301", "O1", "N1_39_CPUBusy.csv"))));

            // With -uk True the unknown instance 39 gets a file of its own.
            Assert.Equal(0, doRun("-d", "20250301", "-uk", "True"));
            Assert.Equal(new[] { "O1,11,N1,21,39,lost,CPUBusy,2025/03/01,10:00,Hour,1,1,1,1" }, doReadLines("20250301", "N1_39_CPUBusy.csv"));
        }

        [Fact]
        public void BadArgumentsAndUnknownNode_ExitCode12()
        {
            // Each case gives one option a value the program refuses: a seven-digit date, month
            // 13, and an unknown style, language, encoding or file mode.
            string[][] cases =
            {
                new[] { "-d", "2025030" }, new[] { "-d", "20251301" }, new[] { "-r", "Wide" },
                new[] { "-l", "fr" }, new[] { "-fe", "EUC" }, new[] { "-fm", "Replace" },
            };
            foreach (string[] arguments in cases)
            {
                Assert.Equal(12, doRun(arguments));
                Assert.Contains("Argument error: Argument Error Occurred", m_Program.Output);
                // The message names the option, which is arguments[0] because each case begins
                // with it.
                Assert.Contains("Invalid argument " + arguments[0], m_Program.Output);
            }

            // Runs directly, without -fp and -fn, for node N9, which the data lacks. This also
            // ends with 12, and the output holds the center's error name.
            Assert.Equal(12, m_Program.Run("StatsDownload.exe", null, "-n", "N9", "-d", "20250301"));
            Assert.Contains("GetNode_SpecifiedNodeDoNotExist", m_Program.Output);
            Assert.Contains("Specified node does not exist: cd@N9", m_Program.Output);
        }
    }
}
