/*
 * Sends one information message for a node. It prints a banner, parses the send arguments and
 * checks the SendInfo call limit. It then builds a JSON message and posts it through the retry
 * control. The outcome is logged, and errors set the exit code: 12 for argument errors, 16 for all
 * others.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;

namespace SendInfoAPI
{
    /// <summary>
    /// Parses the send-command switches, keeps to the SendInfo call limit and posts the message
    /// through the retry control.
    /// </summary>
    public class Exec1 : ConsoleBase
    {
        public Exec1(string inSystemCD, ResourceBase inResource, bool inWriteEventLog) : base(inSystemCD, inResource, inWriteEventLog) { }

        public override void Run()
        {
            try
            {
                ConsoleCommon.WriteLine("*** " + Program.c_MyName + " " + lorrevia.com.UCS.Common.Version.VersionString + " ***", ConsoleColor.White);
                Console.WriteLine();
                using (WaitCommandSend wait = new WaitCommandSend(CommandNameCode.SendInfo))
                {
                    // The default notification code and the code mask come from the INI settings;
                    // bad switches throw EXEArgumentsErrorException here, before the call limit is
                    // consulted.
                    SendCommandArgumentsAPI arguments = new SendCommandArgumentsAPI(this,
                        INISendCommand.INIInstance.SendInfoEx_DefaultNotificationCD, INISendCommand.INIInstance.SendInfoEx_NotificationCDMask);
                    // When the limit is reached, message 5400 reports the maximum call count and
                    // the check window in minutes from the INI settings.
                    if (!wait.CheckCallTimes())
                    {
                        throw new UserException(MyResource.GetMessage(5400, wait.MaximumCount.ToString(), INISendCommand.INIInstance.CheckMinutes.ToString()));
                    }
                    // Any "%MessageCD%" in the subject becomes the notification code, so a subject
                    // "Alert %MessageCD%" with code N01 is sent as "Alert N01".
                    JsonMessage_Send message = new JsonMessage_Send
                    {
                        NodeCD = arguments.NodeCD,
                        MessageCD = arguments.NotificationCD,
                        Subject = arguments.Subject.Replace("%MessageCD%", arguments.NotificationCD),
                        Body = arguments.Message,
                    };
                    using (SendCommandAPIControl control = new SendCommandAPIControl(this, arguments.INIRelayENV))
                    {
                        // The retry control supplies the client to the lambda; the URL uses the
                        // owner code in its URI form.
                        control.CallAPI_RetryControl(client => client.Post(string.Format("/api/2014-11-23/Owners/{0}/Messages", arguments.OwnerCD_URI), message));
                    }
                    // Save is reached only after the post returns, so a failed send is not
                    // recorded against the call limit.
                    wait.Save();
                    Console.WriteLine();
                    // The completion message joins owner, node, message code and the final subject
                    // with slashes.
                    WriteInformationMessage(1000, arguments.OwnerCD + "/" + arguments.NodeCD + "/" + message.MessageCD + "/" + message.Subject);
                }
                ConsoleCommon.WriteLine("Complete!", ConsoleColor.Cyan);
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
                Console.WriteLine();
                WriteExceptionMessage(exc);
                ConsoleCommon.WriteLine_Error(exc.Message, ConsoleColor.Red);
                Environment.ExitCode = 16;
            }
        }
    }
}
