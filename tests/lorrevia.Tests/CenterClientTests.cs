/*
 * Starts a UCSCenterProcess from JSON data holding one relay user and owner OWNER1, with one node,
 * one instance and a chosen set of messages. doRelay writes a relay INI for that owner with a
 * chosen password, so a wrong password leads to a 401 answer. The first test covers the query
 * string, the effects of POST and PUT read back from the center's data, a 400 answer both returned
 * and thrown, and the 401 exception. The second test covers the time window, paging, the
 * instance-name lookup and stopping early through the progress callback of GetCSVMessageRecords.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;
using lorrevia.com.UCS.Relay.Common;
using lorrevia.com.UCS.Rest;
using Newtonsoft.Json.Linq;
using Xunit;

namespace lorrevia.Tests
{
    /// <summary>
    /// The REST client and the viewer's message fetch against the stand-in.
    /// </summary>
    public class CenterClientTests
    {
        /// <summary>
        /// The node and instance IDs must match the Nodes entry built in doData, or records would
        /// not resolve their codes and names.
        /// </summary>
        private const string c_NodeID = "22222222222222222222222222222201";
        private const string c_InstanceID = "33333333333333333333333333333301";

        private static string doData(IEnumerable<JObject> inMessages)
        {
            JObject data = JObject.Parse(@"{ ""Users"": [ { ""User"": ""relay"", ""Password"": ""secret"" } ],
  ""Owners"": [ { ""OwnerID"": ""11111111111111111111111111111111"", ""OwnerCD"": ""OWNER1"", ""MessageCustomizes"": [], ""Calendars"": {},
    ""Nodes"": [ { ""NodeID"": """ + c_NodeID + @""", ""NodeCD"": ""NODE1"", ""InstanceType"": 200,
                   ""Instances"": [ { ""InstanceID"": """ + c_InstanceID + @""", ""InstanceName"": ""db1"", ""Unknown"": false } ] } ] } ] }");
            // Messages is attached after parsing, so each test can supply its own list.
            data["Owners"][0]["Messages"] = new JArray(inMessages);
            return data.ToString();
        }

        private static JObject doMessage(int inNumber, long inCreateTime, string inInstanceID)
        {
            // CreateSequence alternates 0 and 1 by the number's parity, so two messages with the
            // same CreateTime still have a fixed order.
            return JObject.FromObject(new JsonMessage
            {
                CreateTime = inCreateTime, CreateSequence = inNumber % 2, MessageID = "M" + inNumber, NodeID = c_NodeID, InstanceID = inInstanceID,
                MessageType = MessageTypeCode.Monitor_Information, MessageStatus = MessageStatusCode.UnConfirmed, MonitorType = MonitorTypeCode.CPUBusy,
                OccurredTime = inCreateTime, MessageCD = "1000-010-I", Subject = "subject " + inNumber, Body = "body",
            });
        }

        private static INIRelayENV doRelay(UCSCenterProcess inCenter, string inPassword)
        {
            string path = Path.Combine(inCenter.Folder, "relay.ini");
            // Only a line that ends in "=" plus the known password gets the new password, which is
            // how the 401 case gets bad credentials.
            File.WriteAllLines(path, inCenter.RelayINI("OWNER1").Select(x => x.Replace("=" + UCSCenterProcess.c_Password, "=" + inPassword)));
            return new INIRelayENV(path);
        }

        [Fact]
        public void UCSRestClient_GetPostPutAndErrors()
        {
            using (UCSCenterProcess center = new UCSCenterProcess(doData(new[] { doMessage(1, 1000, c_InstanceID), doMessage(2, 2000, c_InstanceID) })))
            using (UCSRestClient client = doRelay(center, UCSCenterProcess.c_Password).GetUCSRestClient())
            {
                // The messages sit at CreateTime 1000 and 2000. Starting at 1500 and asking for 1
                // message returns only the first one after that point, M2.
                UCSResultInfo result = client.Get("/api/2014-11-23/Owners/cd@OWNER1/Messages",
                    new Dictionary<string, string> { { "CreateTime", "1500" }, { "CreateSequence", "0" }, { "Count", "1" } });
                Assert.Equal(HttpStatusCode.OK, result.HttpStatus);
                Assert.Equal("M2", JsonMessages.GetObject(result.Content).Messages.Single().MessageID);

                // Declares day 11 of month 2 as a holiday, which the check below finds in the
                // center's stored data.
                JsonCalendar calendar = new JsonCalendar { CalendarName = "Main", Year = 2026, Months = new[] { new JsonCalendar_Month { Month = 2, Holidays = new[] { 11 } } } };
                Assert.Equal(HttpStatusCode.OK, client.Post("/api/2014-11-23/Owners/cd@OWNER1/Calendars/CAL1", calendar).HttpStatus);
                Assert.Equal(HttpStatusCode.OK, client.Put("/api/2014-11-23/Owners/cd@OWNER1/MessageConfirm", new JsonMessage_Confirm { MessageIDs = new[] { "M1" } }).HttpStatus);
                JToken owner = JObject.Parse(center.ReadData())["Owners"][0];
                Assert.Equal(11, (int)owner["Calendars"]["CAL1"]["Months"][0]["Holidays"][0]);
                // The PUT confirms M1 only, so M2 must still be UnConfirmed.
                Assert.Equal((int)MessageStatusCode.Confirmed, (int)owner["Messages"][0]["MessageStatus"]);
                Assert.Equal((int)MessageStatusCode.UnConfirmed, (int)owner["Messages"][1]["MessageStatus"]);

                result = client.Get("/api/2014-11-23/Owners/cd@NOPE");
                Assert.Equal(HttpStatusCode.BadRequest, result.HttpStatus);
                // An unknown owner code is a 400 answer, not an exception, while BadRequest2Throw
                // is false; its error code is 9202 and its description names the code.
                Assert.Equal(9202, (int)result.BadRequest_ErrorCD);
                Assert.Contains("NOPE", result.BadRequest_Description);
                client.BadRequest2Throw = true;
                // Day 30 of month 2 makes the calendar invalid. With BadRequest2Throw set, the 400
                // answer now throws, and the exception carries the result with its error code.
                calendar.Months[0].Holidays = new[] { 30 };
                Assert.Equal(ErrorCodeCode.PostCalendar_InvalidCalendar, Assert.Throws<UCSBadRequestException>(
                    () => client.Post("/api/2014-11-23/Owners/cd@OWNER1/Calendars/CAL1", calendar)).UCSResultInfo.BadRequest_ErrorCD);
            }
            // With the wrong password every request is answered with 401, which throws even though
            // BadRequest2Throw is false.
            using (UCSCenterProcess center = new UCSCenterProcess(doData(new JObject[0])))
            using (UCSRestClient client = doRelay(center, "wrong").GetUCSRestClient())
            {
                Assert.Throws<UCSUnauthorizedException>(() => client.Get("/api/2014-11-23/Owners/cd@OWNER1"));
            }
        }

        [Fact]
        public void GetCSVMessageRecords_PagesFillsNamesAndStops()
        {
            // from is the window start as a time number; message 0 lies one unit before it and
            // must be left out.
            long from = JsonBase.GetTimeNumber(CSVMessageHeader.GetFromTime("20240601", "0900"));
            List<JObject> messages = new List<JObject> { doMessage(0, from - 1, c_InstanceID) };
            for (int i = 1; i <= 150; i++)
            {
                // Integer division pairs the messages: message 1 gets offset 0, messages 2 and 3
                // get 1000, and so on. Within a pair the sequence 0 or 1 gives the order. Every
                // third message names an instance the node lacks.
                messages.Add(doMessage(i, from + i / 2 * 1000, i % 3 == 0 ? "99999999999999999999999999999999" : c_InstanceID));
            }
            // Message 151 lies one unit past the window end and must be left out.
            messages.Add(doMessage(151, JsonBase.GetTimeNumber(CSVMessageHeader.GetToTime("20240601", "1000")) + 1, c_InstanceID));
            using (UCSCenterProcess center = new UCSCenterProcess(doData(messages)))
            {
                INIRelayENV relay = doRelay(center, UCSCenterProcess.c_Password);
                CSVMessageHeader header = new CSVMessageHeader("OWNER1", "20240601", "0900", "1000");
                CSVMessageRecord[] records = CSVMessageRecord.GetCSVMessageRecords(relay, header);
                // All 150 messages in the window come back, in order and across pages, with
                // nothing from outside it.
                Assert.Equal(Enumerable.Range(1, 150).Select(i => "M" + i), records.Select(x => x.MessageID));
                Assert.All(records, x => Assert.Equal("NODE1", x.NodeCD));
                Assert.Equal("db1", records[0].InstanceName);
                // records[2] is M3, whose instance is unknown, so its name is empty instead of the
                // lookup failing.
                Assert.Equal("", records[2].InstanceName);

                int calls = 0;
                // The callback returns false on its 120th call. The result is then null, and the
                // count shows that no call was made after the false.
                Assert.Null(CSVMessageRecord.GetCSVMessageRecords(relay, header, (value, maximum) => ++calls < 120));
                Assert.Equal(120, calls);
            }
        }
    }
}
