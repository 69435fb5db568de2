/*
 * Downloads monitoring statistics for one node over a REST API and writes them as CSV records to
 * files. Run parses the arguments, fetches the owner and then the node, then walks the node's
 * instances page by page. For each instance it fetches the resource extensions for the chosen date
 * and hands each one to OutputFile. The owner and node fetched first supply the IDs in every later
 * URL, so their calls must come first. Writers opened along the way are kept by OutputFile and
 * closed only after all instances are done; failures end the run with exit code 12 or 16.
 */
using System;
using System.Collections.Generic;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Relay.Common;
using lorrevia.com.UCS.Json;
using lorrevia.com.UCS.Rest;
using Version = lorrevia.com.UCS.Common.Version;

namespace StatsDownload
{
    /// <summary>
    /// メイン処理クラス
    /// </summary>
    public class Exec1 : ConsoleBase
    {
        /// <summary>
        /// Created on first access and then shared by this class and Exec1Arguments, which
        /// validates its settings and takes the default owner code from it.
        /// </summary>
        private static INIRelayENV s_INIRelayENV;
        public static INIRelayENV INIRelayENV
        {
            get
            {
                if (s_INIRelayENV == null)
                {
                    s_INIRelayENV = new INIRelayENV();
                }
                return s_INIRelayENV;
            }
        }

        /// <summary>
        /// 起動パラメータ情報クラス
        /// </summary>
        public Exec1Arguments Exec1Arguments { get; private set; }

        /// <summary>
        /// OwnerJson情報クラス
        /// </summary>
        public JsonOwner JsonOwner { get; private set; }

        /// <summary>
        /// NodeJson情報クラス
        /// </summary>
        public JsonNode JsonNode { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inSystemCD"></param>
        /// <param name="inResource"></param>
        /// <param name="inWriteEventLog"></param>
        public Exec1(string inSystemCD, ResourceBase inResource, bool inWriteEventLog)
            : base(inSystemCD, inResource, inWriteEventLog)
        {
        }

        /// <summary>
        /// メイン処理実行
        /// </summary>
        public override void Run()
        {
            // Each failure ends the run with a console message and a nonzero exit code: 12 for
            // argument errors and 16 for the rest. Success leaves the exit code untouched.
            try
            {
                ConsoleCommon.WriteLine("*** " + Program.c_MyName + " " + Version.VersionString + " ***", ConsoleColor.White);
                Console.WriteLine();

                // コマンドの起動パラメータオブジェクト作成
                this.Exec1Arguments = new Exec1Arguments(this);

                // Readコマンドを起動
                using (WaitCommandRead tWaitCommandRead = new WaitCommandRead())
                {
                    // One client serves every request of the run and is disposed when the block
                    // ends, even after an exception.
                    using (UCSRestClient tUCSRestClient = INIRelayENV.GetUCSRestClient())
                    {
                        // OwnerJsonオブジェクト作成
                        this.doGetJsonOwner(tUCSRestClient);
                        // NodeJsonオブジェクト作成
                        this.doGetJsonNode(tUCSRestClient);

                        // For a multi-instance node, an extra set of records is written for an
                        // instance built from the node itself, before the listed instances.
                        if (this.JsonNode.InstanceType == InstanceTypeCode.Multi)
                        {
                            // インスタンス0用のOutputFileを出力
                            JsonInstance tJsonInstance0 = new JsonInstance(this.JsonNode);
                            doOutputInstance(tUCSRestClient, tJsonInstance0);
                        }

                        // インスタンス一覧を順番に処理
                        int tSkip = 0;
                        // Pages through the instance list in blocks of up to 100 and stops only
                        // when the server reports no further page.
                        while (true)
                        {
                            Dictionary<string, string> tQuery = new Dictionary<string, string>();
                            // With -uk set, the request carries an extra Select parameter;
                            // otherwise the query holds only Count and Skip.
                            if (this.Exec1Arguments.Unknown)
                            {
                                tQuery.Add("Select", "900");
                            }
                            tQuery.Add("Count", "100");
                            tQuery.Add("Skip", tSkip.ToString());
                            UCSResultInfo tJsonInstancesResult = tUCSRestClient.Get(
                                string.Format(@"/api/2014-11-23/Owners/{0}/Nodes/{1}/Instances", this.JsonOwner.OwnerID, this.JsonNode.NodeID), tQuery);
                            // A failing HTTP status throws before the content is parsed, so a bad
                            // page aborts the whole run rather than being skipped.
                            ErrorException.CheckHTTPStatus(tJsonInstancesResult);
                            JsonInstances tJsonInstances = JsonInstances.GetObject(tJsonInstancesResult.Content);

                            foreach (JsonInstance tJsonInstance in tJsonInstances.Instances)
                            {
                                // インスタンス毎のOutputFileを出力
                                doOutputInstance(tUCSRestClient, tJsonInstance);
                            }

                            if (!tJsonInstances.hasNext)
                            {
                                break;
                            }

                            // Skip advances by the count actually returned. After a first page of
                            // 100 with hasNext true, the next request uses Skip 100; the writers
                            // are closed only once the loop ends.
                            tSkip += tJsonInstances.Instances.Length;
                        }

                        // OutputFileをクローズ
                        OutputFile.CloseTextWriter();
                    }
                }

                // 完了
                Console.WriteLine();
                // The message names the owner, node, date and folder pattern from the parsed
                // arguments.
                WriteInformationMessage(1000, new string[] { this.Exec1Arguments.CompleteMessage });
                ConsoleCommon.WriteLine("Complete!", ConsoleColor.Cyan);
            }
            // 起動引数エラー
            catch (EXEArgumentsErrorException ex1)
            {
                Console.WriteLine();
                WriteErrorMessage(9998, new string[] { ex1.Message });
                ConsoleCommon.WriteLine_Error(MyResource.GetMessage(9998, new string[] { ex1.Message }), ConsoleColor.Red);
                // Argument errors get exit code 12, distinct from the 16 used for other failures.
                Environment.ExitCode = 12;
            }
            // ユーザー定義の異常
            catch (UserException ex2)
            {
                Console.WriteLine();
                WriteErrorMessage(9999, new string[] { ex2.Message });
                ConsoleCommon.WriteLine_Error(MyResource.GetMessage(9999, new string[] { ex2.Message }), ConsoleColor.Red);
                // User-defined failures end with exit code 16; these include an unlisted monitor
                // type raised while records are built.
                Environment.ExitCode = 16;
            }
            // 未定義の異常
            catch (Exception ex)
            {
                Console.WriteLine();
                // Unexpected exceptions are logged in full, but only their message is printed to
                // the console.
                WriteExceptionMessage(ex);
                ConsoleCommon.WriteLine_Error(ex.Message, ConsoleColor.Red);
                Environment.ExitCode = 16;
            }
        }

        /// <summary>
        /// オーナー情報取得
        /// </summary>
        /// <param name="inUCSRestClient"></param>
        void doGetJsonOwner(UCSRestClient inUCSRestClient)
        {
            // OwnerJsonオブジェクト作成
            UCSResultInfo tJsonOwnerResult = inUCSRestClient.Get(
                string.Format(@"/api/2014-11-23/Owners/{0}", this.Exec1Arguments.OwnerCD_URI));
            // The owner is addressed by its code in the cd@ form. The OwnerID in the response is
            // what the node and instance URLs use.
            ErrorException.CheckHTTPStatus(tJsonOwnerResult);
            this.JsonOwner = JsonOwner.GetObject(tJsonOwnerResult.Content);
        }

        /// <summary>
        /// ノード情報取得
        /// </summary>
        /// <param name="inUCSRestClient"></param>
        void doGetJsonNode(UCSRestClient inUCSRestClient)
        {
            // Reads JsonOwner, so doGetJsonOwner must run first. The node is looked up by its
            // code, and its NodeID feeds the instance URLs.
            UCSResultInfo tJsonNodeResult = inUCSRestClient.Get(
                string.Format(@"/api/2014-11-23/Owners/{0}/Nodes/cd@{1}", this.JsonOwner.OwnerID, this.Exec1Arguments.NodeCD));
            ErrorException.CheckHTTPStatus(tJsonNodeResult);
            this.JsonNode = JsonNode.GetObject(tJsonNodeResult.Content);
        }

        /// <summary>
        /// インスタンスの統計情報を出力
        /// </summary>
        /// <param name="inUCSRestClient"></param>
        /// <param name="inJsonInstance"></param>
        void doOutputInstance(UCSRestClient inUCSRestClient, JsonInstance inJsonInstance)
        {
            Dictionary<string, string> tQuery = new Dictionary<string, string>();
            // Custom and TCPPort are sent as true, together with the instance and the -d date in
            // the path.
            tQuery.Add("Custom", bool.TrueString);
            tQuery.Add("TCPPort", bool.TrueString);
            UCSResultInfo tJsonResourceExtensionsResult = inUCSRestClient.Get(
                string.Format(@"/api/2014-11-23/Owners/{0}/Nodes/{1}/Instances/{2}/ResourceExtensions/{3}",
                this.JsonOwner.OwnerID, this.JsonNode.NodeID, inJsonInstance.InstanceID, this.Exec1Arguments.YYYYMMDD),
                tQuery);
            ErrorException.CheckHTTPStatus(tJsonResourceExtensionsResult);
            JsonResourceExtensions tJsonResourceExtensions = JsonResourceExtensions.GetObject(tJsonResourceExtensionsResult.Content);

            // Each extension becomes one record. Extensions whose paths resolve to the same file
            // share one writer inside OutputFile.
            foreach (JsonResourceExtension tJsonResourceExtension in tJsonResourceExtensions.ResourceExtensions)
            {
                // 情報出力
                OutputFile tOutputFile = new OutputFile(this, inJsonInstance, tJsonResourceExtension);
                OutputFile.WriteData(tOutputFile);
            }
        }
    }
}
