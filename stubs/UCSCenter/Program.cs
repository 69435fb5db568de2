// UCSCenter: a stand-in for the UCS monitoring center REST API (/api/2014-11-23/...), used for tries
// and tests. It is NOT the real service: it serves only the requests the programs of this project make,
// computing each answer from one JSON data file (loaded at start, written back whole after every change).
// Usage: mono UCSCenter.exe <port> <data.json>   -- listens on http://127.0.0.1:<port>/ until stopped.

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using lorrevia.com.UCS.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UCSCenter
{
    internal static class Program
    {
        private const string c_ApiPrefix = "api/2014-11-23/";
        private const int c_DefaultCount = 100;
        private const int c_SelectWithUnknown = 900;

        private static string s_DataPath;
        private static CenterData s_Data;

        private static int Main(string[] inArgs)
        {
            int port;
            if (inArgs.Length != 2 || !int.TryParse(inArgs[0], out port) || port < 1 || port > 65535)
            {
                Console.Error.WriteLine("usage: UCSCenter.exe <port> <data.json>");
                return 1;
            }
            s_DataPath = Path.GetFullPath(inArgs[1]);
            s_Data = CenterData.Load(s_DataPath);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port.ToString() + "/");
            listener.Start();
            Console.WriteLine("UCSCenter (stand-in) listening on http://127.0.0.1:" + port.ToString() + "/, data " + s_DataPath);
            while (true)
            {
                // One request at a time: the data and its file need no locking.
                doServe(listener.GetContext());
            }
        }

        private static void doServe(HttpListenerContext inContext)
        {
            int status = 200;
            string body;
            try
            {
                body = doHandle(inContext.Request);
            }
            catch (CenterException ex)
            {
                status = ex.Status;
                body = ex.Body;
            }
            catch (Exception ex)
            {
                status = 500;
                body = ex.GetType().Name + ": " + ex.Message;
            }
            Console.WriteLine(inContext.Request.HttpMethod + " " + inContext.Request.RawUrl + " -> " + status.ToString());
            try
            {
                byte[] bytes = new UTF8Encoding(false).GetBytes(body);
                HttpListenerResponse response = inContext.Response;
                response.StatusCode = status;
                response.ContentType = (status == 200 || status == 400) ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                if (status == 401)
                {
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"UCSCenter\"");
                }
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
            catch (Exception ex)
            {
                // The client went away: nothing more to do for it.
                Console.WriteLine("  answer not sent: " + ex.Message);
            }
        }

        /// <summary>
        /// Dispatches on the method and the path; returns the body of a 200 answer or throws CenterException.
        /// </summary>
        private static string doHandle(HttpListenerRequest inRequest)
        {
            doCheckUser(inRequest);
            string path = inRequest.Url.AbsolutePath.TrimStart('/');
            if (!path.StartsWith(c_ApiPrefix, StringComparison.Ordinal))
            {
                throw new CenterException(404, "Not Found");
            }
            string[] segments = path.Substring(c_ApiPrefix.Length).Split('/').Select(Uri.UnescapeDataString).ToArray();
            // The route: the method, then the path with each value (every 2nd segment) shown as "*".
            string route = inRequest.HttpMethod + " " + string.Join("/", segments.Select((x, i) => i % 2 == 0 ? x : "*"));
            NameValueCollection query = inRequest.QueryString;
            switch (route)
            {
                case "GET Owners/*":
                    return doGetOwner(doFindOwner(segments[1]));
                case "GET Owners/*/MessageCustomizes":
                    return doGetMessageCustomizes(doFindOwner(segments[1]));
                case "POST Owners/*/Calendars/*":
                    return doPostCalendar(doFindOwner(segments[1]), segments[3], inRequest);
                case "GET Owners/*/Nodes":
                    return doGetNodes(doFindOwner(segments[1]), query);
                case "GET Owners/*/Nodes/*":
                    return doGetNode(doFindNode(doFindOwner(segments[1]), segments[3]));
                case "GET Owners/*/Nodes/*/Instances":
                    return doGetInstances(doFindNode(doFindOwner(segments[1]), segments[3]), query);
                case "GET Owners/*/Nodes/*/Instances/*":
                    return doGetInstance(doFindNode(doFindOwner(segments[1]), segments[3]), segments[5]);
                case "GET Owners/*/Nodes/*/Instances/*/ResourceExtensions/*":
                    return doGetResourceExtensions(doFindNode(doFindOwner(segments[1]), segments[3]), segments[5], segments[7], query);
                case "GET Owners/*/Messages":
                    return doGetMessages(doFindOwner(segments[1]), query);
                case "POST Owners/*/Messages":
                    return doPostMessage(doFindOwner(segments[1]), inRequest);
                case "PUT Owners/*/MessageConfirm":
                    return doPutMessageConfirm(doFindOwner(segments[1]), inRequest);
                default:
                    throw new CenterException(404, "Not Found");
            }
        }

        private static void doCheckUser(HttpListenerRequest inRequest)
        {
            string header = inRequest.Headers["Authorization"];
            if (header != null && header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    string pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
                    int colon = pair.IndexOf(':');
                    if (colon >= 0 && s_Data.Users.Any(x => x.User == pair.Substring(0, colon) && x.Password == pair.Substring(colon + 1)))
                    {
                        return;
                    }
                }
                catch (FormatException)
                {
                    // Not base64: refused below.
                }
            }
            throw new CenterException(401, "Unauthorized");
        }

        // ---- requests ----

        private static string doGetOwner(CenterOwner inOwner)
        {
            return new JsonOwner { OwnerID = inOwner.OwnerID, OwnerCD = inOwner.OwnerCD }.ToJson();
        }

        private static string doGetMessageCustomizes(CenterOwner inOwner)
        {
            return new JsonMessageCustomizes { MessageCustomizes = inOwner.MessageCustomizes.ToArray() }.ToJson();
        }

        private static string doPostCalendar(CenterOwner inOwner, string inCalendarCD, HttpListenerRequest inRequest)
        {
            if (inCalendarCD.Length == 0)
            {
                throw doBadRequest(ErrorCodeCode.InvalidRequest, "Calendar code missing");
            }
            JsonCalendar calendar = doReadBody<JsonCalendar>(inRequest);
            try
            {
                if (calendar.Months != null && calendar.Months.Any(x => x == null))
                {
                    throw new UserException("Invalid Calendar(Month):null");
                }
                calendar.Check();
            }
            catch (UserException ex)
            {
                throw doBadRequest(ErrorCodeCode.PostCalendar_InvalidCalendar, ex.Message);
            }
            inOwner.Calendars[inCalendarCD] = calendar;
            s_Data.Save(s_DataPath);
            return "{}";
        }

        private static string doGetNodes(CenterOwner inOwner, NameValueCollection inQuery)
        {
            int skip = doGetQueryInt(inQuery, "Skip", 0, 0);
            int count = doGetQueryInt(inQuery, "Count", c_DefaultCount, 1);
            bool hasNext;
            CenterNode[] page = doGetPage(inOwner.Nodes, skip, count, out hasNext);
            return new JsonNodes { Nodes = page.Select(doMakeJsonNode).ToArray(), hasNext = hasNext }.ToJson();
        }

        private static string doGetNode(CenterNode inNode)
        {
            return doMakeJsonNode(inNode).ToJson();
        }

        private static string doGetInstances(CenterNode inNode, NameValueCollection inQuery)
        {
            int skip = doGetQueryInt(inQuery, "Skip", 0, 0);
            int count = doGetQueryInt(inQuery, "Count", c_DefaultCount, 1);
            bool withUnknown = doGetQueryInt(inQuery, "Select", 0, int.MinValue) == c_SelectWithUnknown;
            List<CenterInstance> instances = inNode.Instances.Where(x => withUnknown || !x.Unknown).ToList();
            bool hasNext;
            CenterInstance[] page = doGetPage(instances, skip, count, out hasNext);
            return new JsonInstances { Instances = page.Select(doMakeJsonInstance).ToArray(), hasNext = hasNext }.ToJson();
        }

        private static string doGetInstance(CenterNode inNode, string inInstanceID)
        {
            return doMakeJsonInstance(doFindInstance(inNode, inInstanceID)).ToJson();
        }

        /// <summary>
        /// Statistics of an instance (an empty or all-zero ID: the node itself) for a day, one row per hour and
        /// monitor type, or for a month (day 00), one row per day: each figure is the average of the samples'
        /// figures at its place. Custom and EndPoint_TCPPort only when the query asks for them (=True).
        /// </summary>
        private static string doGetResourceExtensions(CenterNode inNode, string inInstanceID, string inDay, NameValueCollection inQuery)
        {
            List<JsonResourceExtension> samples = inInstanceID.Trim('0').Length == 0 ? inNode.Samples : doFindInstance(inNode, inInstanceID).Samples;
            bool month = inDay.EndsWith("00", StringComparison.Ordinal);
            UTCDateTime from;
            if (inDay.Length != 8 || !UTCDateTime.TryParse(month ? inDay.Substring(0, 6) + "01" : inDay, false, out from))
            {
                throw doBadRequest(ErrorCodeCode.InvalidRequest, "Invalid date: " + inDay);
            }
            long fromTime = JsonResourceExtension.GetTimeNumber(from);
            long toTime = JsonResourceExtension.GetTimeNumber(new UTCDateTime(month ? from.DateTime.AddMonths(1) : from.DateTime.AddDays(1)));
            long period = month ? 86400000 : 3600000;
            bool custom = string.Equals(inQuery["Custom"], bool.TrueString, StringComparison.OrdinalIgnoreCase);
            bool tcpPort = string.Equals(inQuery["TCPPort"], bool.TrueString, StringComparison.OrdinalIgnoreCase);
            JsonResourceExtension[] rows = (samples ?? new List<JsonResourceExtension>())
                .Where(x => x.Time >= fromTime && x.Time < toTime)
                .Where(x => (custom || x.MonitorType != MonitorTypeCode.Custom) && (tcpPort || x.MonitorType != MonitorTypeCode.EndPoint_TCPPort))
                .GroupBy(x => new { x.MonitorType, Time = x.Time - x.Time % period })
                .OrderBy(x => x.Key.MonitorType).ThenBy(x => x.Key.Time)
                .Select(x => new JsonResourceExtension
                {
                    MonitorType = x.Key.MonitorType,
                    Time = x.Key.Time,
                    Values = Enumerable.Range(0, x.First().Values.Length).Select(i => Math.Round(x.Average(y => y.Values[i]), 2)).ToArray(),
                })
                .ToArray();
            return new JsonResourceExtensions { ResourceExtensions = rows }.ToJson();
        }

        private static string doGetMessages(CenterOwner inOwner, NameValueCollection inQuery)
        {
            long createTime = doGetQueryLong(inQuery, "CreateTime", null, long.MinValue, long.MaxValue);
            int createSequence = (int)doGetQueryLong(inQuery, "CreateSequence", null, int.MinValue, int.MaxValue);
            int count = doGetQueryInt(inQuery, "Count", c_DefaultCount, 1);
            List<JsonMessage> messages = inOwner.Messages
                .Where(x => x.CreateTime > createTime || (x.CreateTime == createTime && x.CreateSequence >= createSequence))
                .OrderBy(x => x.CreateTime)
                .ThenBy(x => x.CreateSequence)
                .ToList();
            bool hasNext;
            JsonMessage[] page = doGetPage(messages, 0, count, out hasNext);
            return new JsonMessages { Messages = page, hasNext = hasNext }.ToJson();
        }

        /// <summary>
        /// Stores a sent notification as a new unconfirmed message, created now.
        /// </summary>
        private static string doPostMessage(CenterOwner inOwner, HttpListenerRequest inRequest)
        {
            JsonMessage_Send send = doReadBody<JsonMessage_Send>(inRequest);
            CenterNode node = string.IsNullOrEmpty(send.NodeCD) ? null : doFindNode(inOwner, "cd@" + send.NodeCD);
            long now = JsonBase.GetTimeNumber(UTCDateTime.NowDateTime);
            JsonMessage message = new JsonMessage
            {
                CreateTime = now,
                CreateSequence = inOwner.Messages.Count(x => x.CreateTime == now),
                MessageID = Guid.NewGuid().ToString("N"),
                NodeID = node == null ? string.Empty : node.NodeID,
                InstanceID = string.Empty,
                MessageType = MessageTypeCode.Monitor_Information,
                OccurrenceReason = OccurrenceReasonCode.Sent,
                MessageStatus = MessageStatusCode.UnConfirmed,
                MonitorType = MonitorTypeCode.Custom,
                OccurredTime = now,
                MessageCD = send.MessageCD,
                Subject = send.Subject,
                Body = send.Body,
            };
            inOwner.Messages.Add(message);
            s_Data.Save(s_DataPath);
            return message.ToJson();
        }

        private static string doPutMessageConfirm(CenterOwner inOwner, HttpListenerRequest inRequest)
        {
            JsonMessage_Confirm confirm = doReadBody<JsonMessage_Confirm>(inRequest);
            if (confirm.MessageIDs == null)
            {
                throw doBadRequest(ErrorCodeCode.InvalidRequest, "MessageIDs missing");
            }
            HashSet<string> ids = new HashSet<string>(confirm.MessageIDs.Where(x => x != null), StringComparer.OrdinalIgnoreCase);
            foreach (JsonMessage message in inOwner.Messages.Where(x => x.MessageID != null && ids.Contains(x.MessageID)))
            {
                message.MessageStatus = MessageStatusCode.Confirmed;
            }
            s_Data.Save(s_DataPath);
            return "{}";
        }

        // ---- helpers ----

        /// <summary>
        /// An owner by "cd@OwnerCD" or by OwnerID; 400/9202 when there is none.
        /// </summary>
        private static CenterOwner doFindOwner(string inOwner)
        {
            CenterOwner owner = inOwner.StartsWith("cd@", StringComparison.Ordinal)
                ? s_Data.Owners.FirstOrDefault(x => x.OwnerCD == inOwner.Substring(3))
                : s_Data.Owners.FirstOrDefault(x => string.Equals(x.OwnerID, inOwner, StringComparison.OrdinalIgnoreCase));
            if (owner == null)
            {
                throw doBadRequest(ErrorCodeCode.GetOwner_SpecifiedOwnerCDDoNotExist, "Specified owner does not exist: " + inOwner);
            }
            return owner;
        }

        /// <summary>
        /// A node of the owner by "cd@NodeCD" or by NodeID; 400/9302 when there is none.
        /// </summary>
        private static CenterNode doFindNode(CenterOwner inOwner, string inNode)
        {
            CenterNode node = inNode.StartsWith("cd@", StringComparison.Ordinal)
                ? inOwner.Nodes.FirstOrDefault(x => x.NodeCD == inNode.Substring(3))
                : inOwner.Nodes.FirstOrDefault(x => string.Equals(x.NodeID, inNode, StringComparison.OrdinalIgnoreCase));
            if (node == null)
            {
                throw doBadRequest(ErrorCodeCode.GetNode_SpecifiedNodeDoNotExist, "Specified node does not exist: " + inNode);
            }
            return node;
        }

        /// <summary>
        /// An instance of the node by its ID; 400/9402 when there is none.
        /// </summary>
        private static CenterInstance doFindInstance(CenterNode inNode, string inInstanceID)
        {
            CenterInstance instance = inNode.Instances.FirstOrDefault(x => string.Equals(x.InstanceID, inInstanceID, StringComparison.OrdinalIgnoreCase));
            if (instance == null)
            {
                throw doBadRequest(ErrorCodeCode.GetInstance_SpecifiedInstanceIDDoNotExist, "Specified instance does not exist: " + inInstanceID);
            }
            return instance;
        }

        private static JsonNode doMakeJsonNode(CenterNode inNode)
        {
            return new JsonNode { NodeID = inNode.NodeID, NodeCD = inNode.NodeCD, InstanceType = inNode.InstanceType };
        }

        private static JsonInstance doMakeJsonInstance(CenterInstance inInstance)
        {
            return new JsonInstance { InstanceID = inInstance.InstanceID, InstanceName = inInstance.InstanceName };
        }

        /// <summary>
        /// At most inCount items after the first inSkip; outHasNext tells whether more follow.
        /// </summary>
        private static T[] doGetPage<T>(List<T> inItems, int inSkip, int inCount, out bool outHasNext)
        {
            T[] page = inItems.Skip(inSkip).Take(inCount).ToArray();
            outHasNext = (long)inSkip + page.Length < inItems.Count;
            return page;
        }

        private static int doGetQueryInt(NameValueCollection inQuery, string inName, int inDefault, int inMin)
        {
            return (int)doGetQueryLong(inQuery, inName, inDefault, inMin, int.MaxValue);
        }

        /// <summary>
        /// A number of the query string; inDefault null means the value is required. 400/9000 when bad.
        /// </summary>
        private static long doGetQueryLong(NameValueCollection inQuery, string inName, long? inDefault, long inMin, long inMax)
        {
            string text = inQuery[inName];
            if (text == null)
            {
                if (inDefault == null)
                {
                    throw doBadRequest(ErrorCodeCode.InvalidRequest, "Query value missing: " + inName);
                }
                return inDefault.Value;
            }
            long value;
            if (!long.TryParse(text, out value) || value < inMin || value > inMax)
            {
                throw doBadRequest(ErrorCodeCode.InvalidRequest, "Invalid query value: " + inName + "=" + text);
            }
            return value;
        }

        /// <summary>
        /// The JSON body as a T; 400/9000 when it is missing or not valid JSON.
        /// </summary>
        private static T doReadBody<T>(HttpListenerRequest inRequest) where T : class
        {
            string text;
            using (StreamReader reader = new StreamReader(inRequest.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }
            T value;
            try
            {
                value = JsonConvert.DeserializeObject<T>(text);
            }
            catch (JsonException ex)
            {
                throw doBadRequest(ErrorCodeCode.InvalidRequest, "Invalid JSON: " + ex.Message);
            }
            if (value == null)
            {
                throw doBadRequest(ErrorCodeCode.InvalidRequest, "JSON body missing");
            }
            return value;
        }

        private static CenterException doBadRequest(ErrorCodeCode inErrorCD, string inDescription)
        {
            JObject body = new JObject { { "ErrorCD", (int)inErrorCD }, { "Description", inDescription } };
            return new CenterException(400, body.ToString(Formatting.None));
        }

        /// <summary>
        /// A non-200 answer: its HTTP status and body.
        /// </summary>
        private class CenterException : Exception
        {
            public CenterException(int inStatus, string inBody) : base(inBody)
            {
                Status = inStatus;
                Body = inBody;
            }

            public int Status { get; private set; }
            public string Body { get; private set; }
        }
    }
}
