/*
 * Turns the extended send command's switches into a checked notification code, subject, message
 * and level, and stops at the first bad value with an ErrorException that carries a resource
 * message. The constructor does all the work in a fixed order: environment check, level,
 * notification code and its optional mask, subject, message, and finally the agent check for node
 * level. Any switch that is not given takes its default from the dictionary, so the notification
 * code falls back to the caller's value and the level falls back to node.
 */
using System.Collections.Generic;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Argument parser for the extended send commands; unlike the API variant there is no owner,
    /// node or file input, and no byte-length truncation.
    /// </summary>
    public class SendCommandArgumentsEx
    {
        private const string c_C830 = "C830";
        private const string c_C890 = "C890";
        private const string c_C891 = "C891";
        private const string c_C892 = "C892";

        #region Properties

        public ConsoleBase Exec1 { get; private set; }

        public string NotificationCD { get; private set; }
        public string Subject { get; private set; }
        public string Message { get; private set; }

        public SendCommandArgumentsEx.LevelTypeCode LevelType { get; private set; }

        #endregion

        #region Arguments

        private const string c_NotificationCD = "-c";
        private const string c_Subject = "-s";
        private const string c_Message = "-m";
        private const string c_LevelType = "-l";

        #endregion

        #region Constructors

        public SendCommandArgumentsEx(ConsoleBase inExec1, string inDefaultNotificationCD, string inNotificationCDMask)
        {
            this.Exec1 = inExec1;

            // Environment is checked before any argument is parsed, so an unusable environment is
            // reported ahead of argument errors.
            CommandEnvironments.Check(this.Exec1.MyResource);

            // Subject and message default to empty, so leaving out -s or -m leads to the emptiness
            // checks below, which raise C891 or C890.
            EXEArguments wEXEArguments = new EXEArguments(
                new Dictionary<string, string>
                {
                    { c_NotificationCD, inDefaultNotificationCD },
                    { c_Subject, string.Empty },
                    { c_Message, string.Empty },
                    { c_LevelType, SendCommandArgumentsEx.LevelTypeCode.node.ToString() },
                });

            SendCommandArgumentsEx.LevelTypeCode wLevelType;
            // Parsing ignores case, so "Owner" and "NODE" are accepted.
            if (EnumMethod.TryParse<SendCommandArgumentsEx.LevelTypeCode>(wEXEArguments[c_LevelType], true, out wLevelType) == false)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C830));
            }
            this.LevelType = wLevelType;

            string wNotificationCD;
            Code_MessageCD_SendxxxEx.CheckResultCode wCheckResultNotificationCD;
            wCheckResultNotificationCD = Code_MessageCD_SendxxxEx.Check(wEXEArguments[c_NotificationCD], out wNotificationCD);
            if (wCheckResultNotificationCD != Code_MessageCD_SendxxxEx.CheckResultCode.OK)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C892));
            }
            // The value returned by the format check is stored, not the raw argument text.
            this.NotificationCD = wNotificationCD;
            // A code that fails the mask gets the same C892 as a malformed code, so the message
            // cannot tell the two apart; an empty or null mask skips the match.
            if (string.IsNullOrEmpty(inNotificationCDMask) == false && CheckMethod.RegularExpression(this.NotificationCD, inNotificationCDMask, true) == false)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C892));
            }

            this.Subject = wEXEArguments[c_Subject];
            // The subject is stored in its shrunk form, so the stored value can differ from the
            // argument.
            this.Subject = CommandEnvironments.ShrinkMessage(this.Subject);
            if (this.Subject.Length == 0)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C891));
            }

            this.Message = wEXEArguments[c_Message];
            // The shrunk copy serves only the emptiness test; unlike the subject, the message is
            // stored exactly as given.
            if (CommandEnvironments.ShrinkMessage(this.Message).Length == 0)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C890));
            }

            // The agent must be running only for node level; owner level skips that check.
            if (this.LevelType == SendCommandArgumentsEx.LevelTypeCode.node)
            {
                CommandEnvironments.CheckAgentRunning(this.Exec1.MyResource);
            }
        }

        #endregion

        #region Definitions

        /// <summary>
        /// This type is separate from SendCommandArguments.LevelTypeCode, even though both have the
        /// same names and values.
        /// </summary>
        public enum LevelTypeCode
        {
            owner = 100,
            node = 200,
        }

        #endregion
    }
}
