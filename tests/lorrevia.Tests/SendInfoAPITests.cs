/*
 * Runs SendInfoAPI.exe against a UCSCenterProcess seeded with one owner and one node, then reads
 * the posted messages back from the center's JSON. The first test sets a limit of three calls in
 * 60 minutes through UCSSendCommand.ini and checks the body sources, subject substitution and the
 * limit. The second disposes the center before the run to exercise the retry settings.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace lorrevia.Tests
{
    /// <summary>
    /// The library's example SendInfoAPI run as a user runs it, against the stand-in.
    /// </summary>
    public class SendInfoAPITests
    {
        private const string c_Data = @"{ ""Users"": [ { ""User"": ""relay"", ""Password"": ""secret"" } ],
  ""Owners"": [ { ""OwnerID"": ""11111111111111111111111111111111"", ""OwnerCD"": ""OWNER1"", ""Messages"": [], ""MessageCustomizes"": [], ""Calendars"": {},
    ""Nodes"": [ { ""NodeID"": ""22222222222222222222222222222201"", ""NodeCD"": ""NODE1"", ""InstanceType"": 100, ""Instances"": [] } ] } ] }";

        private static JArray doMessages(UCSCenterProcess inCenter)
        {
            // Reads the first owner, the only one in c_Data.
            return (JArray)JObject.Parse(inCenter.ReadData())["Owners"][0]["Messages"];
        }

        [Fact]
        public void SendInfoAPI_PostsMessagesWithinTheLimit()
        {
            using (UCSCenterProcess center = new UCSCenterProcess(c_Data))
            using (ProgramCopy bin = new ProgramCopy())
            {
                bin.WriteINI("UCSRelay.ini", center.RelayINI("OWNER1"));
                bin.WriteINI("UCSSendCommand.ini", "SendInfoMaximumCount=3", "CheckMinutes=60");
                // An unknown owner fails with 16 without retrying, and a node code containing a
                // space is an argument error with 12. Neither run counts toward the limit, since
                // three successes follow.
                Assert.Equal(16, bin.Run("SendInfoAPI.exe", null, "-o", "NOPE", "-m", "x", "-s", "y"));
                Assert.Contains("GetOwner_SpecifiedOwnerCDDoNotExist", bin.Output);
                Assert.DoesNotContain("retrying", bin.Output);
                Assert.Equal(12, bin.Run("SendInfoAPI.exe", null, "-n", "bad node", "-m", "x"));
                // %MessageCD% in the subject is replaced by the message code, and only this run,
                // which passes -n, carries a NodeID.
                Assert.Equal(0, bin.Run("SendInfoAPI.exe", null, "-o", "OWNER1", "-n", "NODE1", "-m", "disk full", "-s", "%MessageCD% alert"));
                Assert.Contains("Complete!", bin.Output);
                File.WriteAllText(bin.PathOf("body.txt"), "from file");
                Assert.Equal(0, bin.Run("SendInfoAPI.exe", null, "-f", bin.PathOf("body.txt"), "-s", "file"));
                // With neither -m nor -f given, the body is read from standard input.
                Assert.Equal(0, bin.Run("SendInfoAPI.exe", "from stdin", "-s", "stdin"));
                JArray messages = doMessages(center);
                Assert.Equal(new[] { "9300-050-D alert|disk full|22222222222222222222222222222201", "file|from file|", "stdin|from stdin|" },
                    messages.Select(x => x["Subject"] + "|" + x["Body"] + "|" + x["NodeID"]));
                Assert.All(messages, x => Assert.Equal(100, (int)x["MessageStatus"]));

                // A fourth call within 60 minutes exits with 16 and posts nothing, leaving three
                // messages.
                Assert.Equal(16, bin.Run("SendInfoAPI.exe", null, "-m", "fourth", "-s", "over"));
                Assert.Contains("The call limit is reached: 3 calls in 60 minutes.", bin.Output);
                Assert.Equal(3, doMessages(center).Count);
            }
        }

        [Fact]
        public void SendInfoAPI_RetriesWhenTheCenterIsDown()
        {
            string[] relay;
            using (UCSCenterProcess center = new UCSCenterProcess(c_Data))
            {
                // Disposing the center at once leaves the relay INI pointing at a center that no
                // longer answers.
                relay = center.RelayINI("OWNER1");
            }
            using (ProgramCopy bin = new ProgramCopy())
            {
                bin.WriteINI("UCSRelay.ini", relay);
                bin.WriteINI("UCSSendCommand.ini", "API_MaximumRetry=2", "API_RetryIntervalMilliseconds=10");
                Assert.Equal(16, bin.Run("SendInfoAPI.exe", null, "-m", "x", "-s", "y"));
                // With API_MaximumRetry=2 there are exactly two retry lines before RetryOver, and
                // 10 ms intervals keep the run short.
                Assert.Equal(2, bin.Output.Split('\n').Count(x => x.StartsWith("API call failed, retrying")));
                Assert.Contains("RetryOver", bin.Output);
                // A failed send leaves no UCSSendCommand_SendInfo.ini in the program folder.
                Assert.False(File.Exists(bin.PathOf("UCSSendCommand_SendInfo.ini")));
            }
        }
    }
}
