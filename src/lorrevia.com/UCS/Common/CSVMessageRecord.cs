/*
 * Fetches an owner's messages for a header's time range from the REST service and turns each one
 * into a flat record. Each record can be written to a fifteen-column CSV line and read back from
 * one. The public entry opens a client; the private pipeline then pages through the message list
 * and fills in each record's node code and instance name with further lookups. Those lookups share
 * static caches and progress counters, which are reset at the start of every run. A
 * caller-supplied SetNumber callback reports progress and can cancel the run, in which case null
 * is returned instead of an array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using System.Net;
using lorrevia.com.UCS.Json;
using lorrevia.com.UCS.Rest;
using lorrevia.com.UCS.Relay.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// SendMessageCSVのレコードクラス。
    /// </summary>
    public class CSVMessageRecord
    {
        #region パブリック スタティック メソッド
        /// <summary>
        /// GetMessage APIを実行してMessage情報をCSVMessageRecordに変換する。
        /// </summary>
        /// <param name="inINIRelayENV">接続先を示す環境</param>
        /// <param name="inCSVMessageHeader">取得条件</param>
        /// <returns></returns>
        public static CSVMessageRecord[] GetCSVMessageRecords(INIRelayENV inINIRelayENV, CSVMessageHeader inCSVMessageHeader)
        {
            // Runs without a progress callback, so the run cannot be cancelled and does not return
            // null.
            return GetCSVMessageRecords(inINIRelayENV, inCSVMessageHeader, null);
        }

        /// <summary>
        /// GetMessage APIを実行してMessage情報をCSVMessageRecordに変換する。
        /// </summary>
        /// <param name="inINIRelayENV">接続先を示す環境</param>
        /// <param name="inCSVMessageHeader">取得条件</param>
        /// <param name="inSetNumber">途中で停止するための処理</param>
        /// <returns></returns>
        public static CSVMessageRecord[] GetCSVMessageRecords(INIRelayENV inINIRelayENV, CSVMessageHeader inCSVMessageHeader, SetNumber inSetNumber)
        {
            // The client lives only for this call and is disposed once the records are built or an
            // exception escapes.
            using (UCSRestClient lUCSRestClient = inINIRelayENV.GetUCSRestClient())
            {
                return doGetCSVMessageRecords(inINIRelayENV, inCSVMessageHeader, lUCSRestClient, inSetNumber);
            }
        }
        #endregion

        #region プライベート スタティック メソッド
        /// <summary>
        /// Progress counters passed to the callback: s_Maximum counts messages collected in the
        /// listing phase, and s_Value counts records completed in the lookup phase.
        /// </summary>
        private static int s_Value;         //途中で停止するための処理
        private static int s_Maximum;       //途中で停止するための処理

        // NodeIDとInstnaceIDの名称(機器登録時に指定したノード名/インスタンス名)。同一ノード/インスタンスは複数行あるので、効率化のためにキャッシュしておく。
        private static JsonNode s_BeforeJsonNode;
        /// <summary>
        /// Full node list, loaded on the first node-code miss of a run. s_InstanceDictionary maps
        /// node ID plus instance ID to the instance name, including empty names for instances the
        /// service reports missing.
        /// </summary>
        private static JsonNode[] s_JsonNodes;
        private static Dictionary<string, string> s_InstanceDictionary;

        //メッセージRESTAPIコールして、結果を取得
        /// <summary>
        /// 条件に従いメッセージのリストを返す
        /// </summary>
        /// <param name="inINIRelayENV"></param>
        /// <param name="inCSVMessageHeader"></param>
        /// <param name="inUCSRestClient"></param>
        /// <param name="inSetNumber">繰返しの抜け出しのためのデリゲーと</param>
        /// <returns>途中で停止した場合はNull</returns>
        private static CSVMessageRecord[] doGetCSVMessageRecords(INIRelayENV inINIRelayENV, CSVMessageHeader inCSVMessageHeader, UCSRestClient inUCSRestClient, SetNumber inSetNumber)
        {
            // Resets the counters and reports 0 of 0 before any request, so the caller can cancel
            // before anything is sent.
            s_Value = 0;
            s_Maximum = 0;
            if (inSetNumber != null)
            {
                if (! inSetNumber(
                    s_Value      //初期値は0 
                , s_Maximum    // 最大値は0
                ))
                {
                    return null;
                }
            }

            // Clears caches from any earlier run. A fresh dictionary is required because
            // doGetInstanceName reads it without a null check.
            s_BeforeJsonNode = null;
            s_JsonNodes = null;
            s_InstanceDictionary = new Dictionary<string,string>();

            List<CSVMessageRecord> lMessages = doGetMessageList(inINIRelayENV, inCSVMessageHeader, inUCSRestClient, inSetNumber);
            // Null here only means the callback cancelled during listing.
            if (lMessages == null)
            {
                return null;
            }
            // Second phase: each record starts with an empty node code and instance name, and both
            // are filled here. With a callback, s_Value climbs from 1 toward the s_Maximum reached
            // in the listing; after the last of three records the caller sees 3 of 3.
            foreach (CSVMessageRecord lMessage in lMessages)
            {
                lMessage.NodeCD = doGetNodeCD(inINIRelayENV, inCSVMessageHeader, inUCSRestClient, lMessage.NodeID);
                lMessage.InstanceName = doGetInstanceName(inINIRelayENV, inCSVMessageHeader, inUCSRestClient, lMessage.NodeID, lMessage.InstanceID);

                //途中で停止
                if (inSetNumber != null)
                {
                    s_Value++;
                    if (!inSetNumber(s_Value, s_Maximum))
                    {
                        return null;
                    }
                }
            }

            return lMessages.ToArray();
        }

        private static List<CSVMessageRecord> doGetMessageList(INIRelayENV inINIRelayENV, CSVMessageHeader inCSVMessageHeader, UCSRestClient inUCSRestClient, SetNumber inSetNumber)
        {
            // リスト作成
            List<CSVMessageRecord> lCSVMessageRecords = new List<CSVMessageRecord>();

            // GET条件作成
            Dictionary<string, string> lQuery = new Dictionary<string, string>();
            lQuery.Add("Select", "9999");                                                 // 検索対象システム
            lQuery.Add("Custom", true.ToString());                                        // IsCustom
            // The first page starts at the header's UTC start, converted to the service's time
            // number, with sequence 0 and at most 100 messages per page.
            lQuery.Add("CreateTime", JsonBase.GetTimeNumber(inCSVMessageHeader.TargetFromTime_UTC).ToString());                         // 作成日時
            lQuery.Add("CreateSequence", "0");                                            // 作成SEQ
            lQuery.Add("Count", "100");                                                   // 取得件数

            // 繰り返し
            string lAPI = string.Format("/api/2014-11-23/Owners/{0}/Messages", inCSVMessageHeader.TargetOwnerCD_URI);
            // Keeps paging until the service returns an empty page, reports no more pages, or a
            // message past the range end appears. Any non-OK status aborts the whole run with the
            // service's exception.
            while (true)
            {

                // メッセージ取得要求実行
                UCSResultInfo lUCSResultInfo = inUCSRestClient.Get(lAPI, lQuery);
                if (lUCSResultInfo.HttpStatus != HttpStatusCode.OK)
                {
                    throw lUCSResultInfo.BRGRestException;
                }

                // 結果取得
                JsonMessages lJsonMessages = JsonMessages.GetObject(lUCSResultInfo.Content);
                if (lJsonMessages.Messages.Length == 0)
                {
                    break;
                }
                foreach (JsonMessage lJsonMessage in lJsonMessages.Messages)
                {
                    // The first message created after the header's UTC end returns what has been
                    // collected so far. Messages after it on this page, and on any later page, are
                    // never examined.
                    if (lJsonMessage.CreateTime_UTCDateTime.DateTime > (inCSVMessageHeader.TargetToTime_UTC.DateTime))
                    {
                        return lCSVMessageRecords;
                    }

                    lCSVMessageRecords.Add(
                        new CSVMessageRecord(
                        lJsonMessage,
                        string.Empty,           // NodeCD
                        string.Empty));         // InstnaceName

                    //途中で停止
                    if (inSetNumber != null)
                    {
                        // With a callback, the maximum grows by one per collected message while
                        // the value stays at 0, so the caller sees the total rise during listing.
                        s_Maximum ++;
                        if (!inSetNumber(s_Value, s_Maximum))
                        {
                            return null;
                        }
                    }
                }

                // もっとあれば次取得
                if (!lJsonMessages.hasNext)
                {
                    break;
                }
                // The next page resumes at the last message's create time with its sequence plus
                // one. A last message at time T with sequence 4 gives CreateTime T and
                // CreateSequence 5, so that message is not fetched again.
                JsonMessage lLastMessage = lJsonMessages.Messages[lJsonMessages.Messages.Length - 1];
                lQuery["CreateTime"] = lLastMessage.CreateTime.ToString();
                lQuery["CreateSequence"] = (lLastMessage.CreateSequence + 1).ToString();
            }
            return lCSVMessageRecords;
        }

        private static string doGetNodeCD(INIRelayENV inINIRelayENV, CSVMessageHeader inCSVMessageHeader, UCSRestClient inUCSRestClient, string inNodeID)
        {
            // キャッシュをチェック
            if (s_BeforeJsonNode != null && s_BeforeJsonNode.NodeID == inNodeID)
            {
                return s_BeforeJsonNode.NodeCD;
            }

            // 全検索
            if (s_JsonNodes == null)
            {
                // Loaded once per run, on the first miss, and then scanned linearly.
                s_JsonNodes = doGetJsonNodes(inINIRelayENV, inCSVMessageHeader, inUCSRestClient);
            }
            foreach (JsonNode lJsonNode in s_JsonNodes)
            {
                if (lJsonNode.NodeID == inNodeID)
                {
                    s_BeforeJsonNode = lJsonNode;
                    return lJsonNode.NodeCD;
                }
            }
            // An unknown node ID clears the last-hit entry and yields an empty code rather than an
            // error.
            s_BeforeJsonNode = null;
            return string.Empty;
        }

        private static JsonNode[] doGetJsonNodes(INIRelayENV inINIRelayENV, CSVMessageHeader inCSVMessageHeader, UCSRestClient inUCSRestClient)
        {
            List<JsonNode> lList = new List<JsonNode>();

            // Skip
            int lSkip = 0;
            while (true)
            {
                // GET条件作成
                Dictionary<string, string> lQuery = new Dictionary<string, string>();
                // Skip advances by the number of nodes actually returned. Pages of 50 and then 20
                // give Skip 0 and then Skip 50, and the loop ends when hasNext is false.
                lQuery.Add("Skip", lSkip.ToString());
                string lAPI = string.Format("/api/2014-11-23/Owners/{0}/Nodes",
                    inCSVMessageHeader.TargetOwnerCD_URI);

                // ノード取得要求実行
                UCSResultInfo lUCSResultInfo = inUCSRestClient.Get(lAPI,lQuery);
                if (lUCSResultInfo.HttpStatus != HttpStatusCode.OK)
                {
                    throw lUCSResultInfo.BRGRestException;
                }

                // 結果取得
                JsonNodes lJsonNodes = JsonNodes.GetObject(lUCSResultInfo.Content);
                lList.AddRange(lJsonNodes.Nodes);

                lSkip += lJsonNodes.Nodes.Length;
                if (!lJsonNodes.hasNext)
                {
                    break;
                }
            }

            return lList.ToArray();
        }

        private static string doGetInstanceName(INIRelayENV inINIRelayENV, CSVMessageHeader inCSVMessageHeader, UCSRestClient inUCSRestClient, string inNodeID, string inInstanceID)
        {
            // インスタンスIDが未指定の場合
            if (string.IsNullOrEmpty(inInstanceID))
            {
                return string.Empty;
            }

            // キャッシュをチェック
            string lKey = inNodeID + inInstanceID;
            if (s_InstanceDictionary.ContainsKey(lKey))
            {
                return s_InstanceDictionary[lKey];
            }

            // 検索
            // GET条件作成
            Dictionary<string, string> lQuery = new Dictionary<string, string>();
            lQuery.Add("Status", false.ToString());
            string lAPI = string.Format("/api/2014-11-23/Owners/{0}/Nodes/{1}/Instances/{2}",
                inCSVMessageHeader.TargetOwnerCD_URI,
                inNodeID,
                inInstanceID);

            // インスタンス取得要求実行
            string lInstanceName;
            UCSResultInfo lUCSResultInfo = inUCSRestClient.Get(lAPI,lQuery);
            if (lUCSResultInfo.HttpStatus == HttpStatusCode.OK)
            {
                // 結果取得
                JsonInstance lJsonInstance = JsonInstance.GetObject(lUCSResultInfo.Content);
                lInstanceName = lJsonInstance.InstanceName;
            }
            else if (lUCSResultInfo.HttpStatus == HttpStatusCode.BadRequest)
            {
                // A missing instance is not treated as an error. Its name becomes empty and is
                // cached like a found name, so it is requested only once per run; any other bad
                // request or status throws.
                if (lUCSResultInfo.BadRequest_ErrorCD == ErrorCodeCode.GetInstance_SpecifiedInstanceIDDoNotExist)
                {
                    lInstanceName = string.Empty;
                }
                else
                {
                    throw lUCSResultInfo.BRGRestException;
                }
            }
            else
            {
                throw lUCSResultInfo.BRGRestException;
            }

            s_InstanceDictionary.Add(lKey, lInstanceName);
            return lInstanceName;
        }
        #endregion

        #region CSVMessageRecord
        /// <summary>
        /// Message>GetMessageAPIの結果返されるレコード情報のラッパクラス。CSVに編集のため。
        /// </summary>
        /// <param name="inJsonMessage">Message>GetMessageAPIの結果返されるレコード情報</param>
        /// <param name="inNodeCD">ノードCD(別途取得した情報)</param>
        /// <param name="inInstanceName">インスタンス名(別途取得した情報)</param>
        public CSVMessageRecord(JsonMessage inJsonMessage, string inNodeCD, string inInstanceName)
        {
            // Times come from the message's UTC conversions. NodeCD and InstanceName are supplied
            // by the caller: empty when the list is built, and replaced later by the lookups.
            CreateTime          = inJsonMessage.CreateTime_UTCDateTime;
            CreateSequence      = inJsonMessage.CreateSequence;
            MessageID           = inJsonMessage.MessageID;
            NodeID              = inJsonMessage.NodeID;
            NodeCD              = inNodeCD;
            InstanceID          = inJsonMessage.InstanceID;
            InstanceName        = inInstanceName;
            MessageType         = inJsonMessage.MessageType;
            OccurrenceReason    = inJsonMessage.OccurrenceReason;
            MessageStatus       = inJsonMessage.MessageStatus;
            MonitorType         = inJsonMessage.MonitorType;
            OccurredTime        = inJsonMessage.OccurredTime_UTCDateTime;
            MessageCD           = inJsonMessage.MessageCD;
            Subject             = inJsonMessage.Subject;
            Body                = inJsonMessage.Body;
        }

        /// <summary>
        /// CSVMessageRecord。
        /// </summary>
        /// <param name="inCSVString">CSV文字列</param>
        public CSVMessageRecord(string inCSVString)
        {
            CSVString = inCSVString;
        }

        /// <summary>
        /// CSV文字列
        /// </summary>
        public string CSVString
        {
            get
            {
                // 結合
                CSV lCSV = new CSV(15);
                // Column order here must match the parser below. Dates are written with
                // milliseconds and enum codes as their integer values.
                lCSV[0] = CreateTime.SaveDateTimeWithMillisec;
                lCSV[1] = CreateSequence.ToString();
                lCSV[2] = MessageID;
                lCSV[3] = NodeID;
                lCSV[4] = NodeCD;
                lCSV[5] = InstanceID;
                lCSV[6] = InstanceName;
                lCSV[7] = ((int)MessageType).ToString();
                lCSV[8] = ((int)OccurrenceReason).ToString();
                lCSV[9] = ((int)MessageStatus).ToString();
                lCSV[10] = ((int)MonitorType).ToString();
                lCSV[11] = OccurredTime.SaveDateTimeWithMillisec;
                lCSV[12] = MessageCD;
                // Subject and body have their line breaks escaped so a record stays on one CSV
                // line; the parser turns them back into line breaks.
                lCSV[13] = ConvertMethod.NewLine2Escape(Subject);
                lCSV[14] = ConvertMethod.NewLine2Escape(Body);
                return lCSV.Plain;
            }
            private set
            {
                CSV lCSV = new CSV(value, CSV.StringStyle.AllLine);
                // Only a line with exactly fifteen fields is accepted.
                if (lCSV.Items.Length != 15)
                {
                    throw new UserException("Invalid CSV:" + value);
                }
                try
                {
                    CreateTime          = new UTCDateTime(lCSV[0]);
                    CreateSequence      = int.Parse(lCSV[1]);
                    MessageID           = lCSV[2];
                    NodeID              = lCSV[3];
                    NodeCD              = lCSV[4];
                    InstanceID          = lCSV[5];
                    InstanceName        = lCSV[6];
                    MessageType         = (MessageTypeCode)int.Parse(lCSV[7]);
                    OccurrenceReason    = (OccurrenceReasonCode)int.Parse(lCSV[8]);
                    MessageStatus       = (MessageStatusCode)int.Parse(lCSV[9]);
                    MonitorType         = (MonitorTypeCode)int.Parse(lCSV[10]);
                    OccurredTime        = new UTCDateTime(lCSV[11]);
                    MessageCD           = lCSV[12];
                    Subject             = ConvertMethod.Escape2NewLine(lCSV[13]);
                    Body                = ConvertMethod.Escape2NewLine(lCSV[14]);
                }
                catch
                {
                    // Any parse failure, such as a non-numeric sequence or code or an unreadable
                    // date, is rethrown as UserException carrying the whole input line.
                    throw new UserException("Invalid CSV:" + value);
                }
            }
        }

        public UTCDateTime          CreateTime          { get; private set; }
        public int                  CreateSequence      { get; private set; }
        public string               MessageID           { get; private set; }
        public string               NodeID              { get; private set; }
        public string               NodeCD              { get; private set; }
        public string               InstanceID          { get; private set; }
        public string               InstanceName        { get; private set; }
        public MessageTypeCode      MessageType         { get; private set; }
        public OccurrenceReasonCode OccurrenceReason    { get; private set; }
        /// <summary>
        /// MessageStatus is the only value with a public setter, so callers can change it after
        /// loading; every other value is fixed when the record is constructed.
        /// </summary>
        public MessageStatusCode    MessageStatus       { get; set; }
        public MonitorTypeCode      MonitorType         { get; private set; }
        public UTCDateTime          OccurredTime        { get; private set; }
        public string               MessageCD           { get; private set; }
        public string               Subject             { get; private set; }
        public string               Body                { get; private set; }
        #endregion

        /// <summary>
        /// 途中で抜け出すためにUI側に実装する
        /// </summary>
        /// <param name="inValue"></param>
        /// <param name="inMaximum"></param>
        /// <returns></returns>
        public delegate bool SetNumber(int inValue, int inMaximum);
    }
}
