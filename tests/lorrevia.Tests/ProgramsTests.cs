/*
 * Runs GetMessageCustomizes.exe and SetCalendar.exe as separate processes from a ProgramCopy
 * folder, pointed through UCSRelay.ini at a UCSCenterProcess seeded with c_Data. xUnit creates a
 * new instance for each test, so every test gets its own center data and program folder, and
 * Dispose removes both. Each run is judged by its exit code, its console output, the files it
 * writes and, for SetCalendar, the JSON the center holds afterwards.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace lorrevia.Tests
{
    /// <summary>
    /// GetMessageCustomizes and SetCalendar run as a user runs them, against the stand-in.
    /// </summary>
    public class ProgramsTests : IDisposable
    {
        /// <summary>
        /// OWNER1 has two customizations whose texts hold a comma and a CRLF, and no calendars yet.
        /// </summary>
        private const string c_Data = @"{ ""Users"": [ { ""User"": ""relay"", ""Password"": ""secret"" } ],
  ""Owners"": [ { ""OwnerID"": ""11111111111111111111111111111111"", ""OwnerCD"": ""OWNER1"", ""Nodes"": [], ""Messages"": [],
    ""MessageCustomizes"": [ { ""MessageCD"": ""4000-010-W"", ""Enable"": true, ""Subject"": ""disk, low"", ""Body"": ""line1\r\nline2"" },
                             { ""MessageCD"": ""1000-090-C"", ""Enable"": false, ""Subject"": ""cpu"", ""Body"": ""busy"" } ],
    ""Calendars"": {} } ] }";

        private readonly UCSCenterProcess m_Center = new UCSCenterProcess(c_Data);
        private readonly ProgramCopy m_Bin = new ProgramCopy();

        public ProgramsTests()
        {
            // RelayINI is given OWNER1, so the first run below, which passes no -o, still exports
            // OWNER1's data.
            m_Bin.WriteINI("UCSRelay.ini", m_Center.RelayINI("OWNER1"));
        }

        public void Dispose()
        {
            m_Bin.Dispose();
            m_Center.Dispose();
        }

        [Fact]
        public void GetMessageCustomizes_WritesCSVAndAnswersErrors()
        {
            string output = m_Bin.PathOf("out.csv");
            Assert.Equal(0, m_Bin.Run("GetMessageCustomizes.exe", null, "-of", output));
            Assert.Contains("*** GetMessageCustomizes Ver.", m_Bin.Output);
            Assert.Contains(output, m_Bin.Output);
            Assert.Contains("Complete!", m_Bin.Output);
            // The comma subject is quoted and the CRLF is written as the literal characters \r\n,
            // keeping each customization on one line.
            Assert.Equal(new[] { "4000-010-W,True,\"disk, low\",line1\\r\\nline2", "1000-090-C,False,cpu,busy" }, File.ReadAllLines(output));

            // Writing to an existing file asks Rewrite? [Y/N]. N exits with 12 and leaves the two
            // lines untouched, while a lowercase y is accepted.
            Assert.Equal(12, m_Bin.Run("GetMessageCustomizes.exe", "N", "-o", "OWNER1", "-of", output));
            Assert.Contains("Rewrite? [Y/N]", m_Bin.Output);
            Assert.Equal(2, File.ReadAllLines(output).Length);
            Assert.Equal(0, m_Bin.Run("GetMessageCustomizes.exe", "y", "-o", "OWNER1", "-of", output));

            // Omitting -of is an argument error with exit code 12, as is an unknown owner code,
            // which also creates no output file.
            Assert.Equal(12, m_Bin.Run("GetMessageCustomizes.exe", null, "-o", "OWNER1"));
            Assert.Contains("Argument error: Argument Error Occurred", m_Bin.Output);
            Assert.Equal(12, m_Bin.Run("GetMessageCustomizes.exe", null, "-o", "NOPE", "-of", m_Bin.PathOf("none.csv")));
            Assert.Contains("GetOwner_SpecifiedOwnerCDDoNotExist", m_Bin.Output);
            Assert.False(File.Exists(m_Bin.PathOf("none.csv")));
        }

        [Fact]
        public void SetCalendar_PostsTheCalendarAndRefusesBadInput()
        {
            // The -cf pattern takes the owner, calendar code and year. Each line is a month
            // followed by holiday days; the blank line is skipped, spaces are trimmed, and a lone
            // month gets no holidays.
            File.WriteAllLines(m_Bin.PathOf("OWNER1_CAL1_2027.csv"), new[] { "01,01,02,03", "", "05, 03,04", "12" });
            Assert.Equal(0, m_Bin.Run("SetCalendar.exe", null, "-c", "CAL1", "-y", "2027", "-cf", m_Bin.PathOf("%OwnerCD%_%CalendarCD%_%Year%.csv"), "-cn", "Tokyo office"));
            Assert.Contains("OWNER1/CAL1/2027/" + m_Bin.PathOf("OWNER1_CAL1_2027.csv"), m_Bin.Output);
            JToken calendar = JObject.Parse(m_Center.ReadData())["Owners"][0]["Calendars"]["CAL1"];
            Assert.Equal("Tokyo office", (string)calendar["CalendarName"]);
            Assert.Equal(2027, (int)calendar["Year"]);
            Assert.Equal("[{\"Month\":1,\"Holidays\":[1,2,3]},{\"Month\":5,\"Holidays\":[3,4]},{\"Month\":12,\"Holidays\":[]}]",
                calendar["Months"].ToString(Newtonsoft.Json.Formatting.None));

            File.WriteAllLines(m_Bin.PathOf("bad.csv"), new[] { "02,31" });
            // An impossible day, month 13 and a non-numeric day each exit with 16 and quote the
            // offending input.
            Assert.Equal(16, m_Bin.Run("SetCalendar.exe", null, "-c", "CAL2", "-cf", m_Bin.PathOf("bad.csv")));
            Assert.Contains("Error: Invalid Calendar(Day):02/31", m_Bin.Output);
            File.WriteAllLines(m_Bin.PathOf("bad.csv"), new[] { "13" });
            Assert.Equal(16, m_Bin.Run("SetCalendar.exe", null, "-c", "CAL2", "-cf", m_Bin.PathOf("bad.csv")));
            File.WriteAllLines(m_Bin.PathOf("bad.csv"), new[] { "02,x1" });
            Assert.Equal(16, m_Bin.Run("SetCalendar.exe", null, "-c", "CAL2", "-cf", m_Bin.PathOf("bad.csv")));
            Assert.Contains("Not Numeric):02,x1", m_Bin.Output);
            // A missing file and the unknown option -cx exit with 12 instead, and after all these
            // failures CAL2 was never posted.
            Assert.Equal(12, m_Bin.Run("SetCalendar.exe", null, "-c", "CAL2", "-cf", m_Bin.PathOf("none.csv")));
            Assert.Contains("Argument error: Specified file Not Found", m_Bin.Output);
            Assert.Equal(12, m_Bin.Run("SetCalendar.exe", null, "-c", "CAL2", "-cf", m_Bin.PathOf("bad.csv"), "-cx", "1"));
            Assert.Null(JObject.Parse(m_Center.ReadData())["Owners"][0]["Calendars"]["CAL2"]);
        }
    }
}
