/*
 * Builds the validated parameters of an API send from named command-line switches: owner code,
 * optional node code, notification code, subject and message. The relay settings file named by
 * -ini is loaded first, because an empty -o falls back to its primary owner code. Each code is
 * then checked by its Code_* checker and stored in the normalized form the checker returns. The
 * notification code must also match the caller's mask when one is given, and subject and body are
 * cut to the UTF-8 byte limits in INISendCommand. Every failure throws an ErrorException with a
 * resource message before the instance is returned.
 */
using System.Collections.Generic;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    public class SendCommandArgumentsAPI
    {
        /// <summary>
        /// Resource message keys for the errors thrown below.
        /// </summary>
        private const string c_C890 = "C890";
        private const string c_C891 = "C891";
        private const string c_C892 = "C892";
        private const string c_C893 = "C893";
        private const string c_C894 = "C894";

        #region Properties

        public ConsoleBase Exec1 { get; private set; }
        public Relay.Common.INIRelayENV INIRelayENV { get; private set; }

        /// <summary>
        /// Prefixes the normalized owner code: an OwnerCD of "A01" gives "cd@A01".
        /// </summary>
        public string OwnerCD_URI { get { return "cd@" + this.OwnerCD; } }
        public string OwnerCD { get; private set; }
        public string NodeCD { get; private set; }

        public string NotificationCD { get; private set; }
        public string Subject { get; private set; }
        public string Message { get; private set; }

        #endregion

        #region Arguments

        private const string c_OwnerCD = "-o";
        private const string c_NodeCD = "-n";
        private const string c_NotificationCD = "-c";
        private const string c_Subject = "-s";
        private const string c_Message = "-m";
        private const string c_FilePath = "-f";
        private const string c_Encoding = "-e";
        private const string c_INIFileName = "-ini";

        #endregion

        #region Constructors

        public SendCommandArgumentsAPI(ConsoleBase inExec1, string inDefaultNotificationCD, string inNotificationCDMask)
        {
            this.Exec1 = inExec1;

            // -c defaults to the caller's code, and -f defaults to "*in", so without -m the
            // message is read from standard input in the UTF8 default of -e. The -f and -e names
            // match those GetFileMessage looks up.
            EXEArguments wEXEArguments = new EXEArguments(
                new Dictionary<string, string>
                {
                    { c_OwnerCD, string.Empty },
                    { c_NodeCD, string.Empty },
                    { c_NotificationCD, inDefaultNotificationCD },
                    { c_Subject, "【SendAPI】%MessageCD%" },    // => ex. 【SendAPI】MSG9999-999-X
                    { c_Message, string.Empty },
                    { c_FilePath, "*in" },
                    { c_Encoding, SendCommandArguments.EncodingTypeCode.UTF8.ToString() },
                    { c_INIFileName, Relay.Common.INIRelayENV.DefaultFileName },
                });

            // Built before the owner check, because an empty -o takes PrimaryOwnerCD from these
            // settings.
            this.INIRelayENV = new Relay.Common.INIRelayENV(wEXEArguments[c_INIFileName]);
            this.INIRelayENV.CheckSetting2Throw();

            string wOwnerCD;

            if (string.IsNullOrEmpty(wEXEArguments[c_OwnerCD]) == true)
            {
                wOwnerCD = this.INIRelayENV.PrimaryOwnerCD;
            }
            else
            {
                wOwnerCD = wEXEArguments[c_OwnerCD];
            }

            Code_OwnerCD.CheckResultCode wCheckResultOwnerCD;
            string wOwnerCD_Format;
            // Both a given and a fallback owner code are checked. OwnerCD stores the formatted
            // form the check returns, not the raw text.
            wCheckResultOwnerCD = Code_OwnerCD.Check_All(wOwnerCD, out wOwnerCD_Format);
            if (wCheckResultOwnerCD != Code_OwnerCD.CheckResultCode.OK)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C893));
            }
            this.OwnerCD = wOwnerCD_Format;

            this.NodeCD = wEXEArguments[c_NodeCD];
            // The node code is optional: only a non-empty one is checked and replaced by its
            // normalized form.
            if (string.IsNullOrEmpty(this.NodeCD) == false)
            {
                string wNodeCD;
                Code_NodeCD.CheckResultCode wCheckResultNodeCD;
                wCheckResultNodeCD = Code_NodeCD.Check(this.NodeCD, out wNodeCD);
                if (wCheckResultNodeCD != Code_NodeCD.CheckResultCode.OK)
                {
                    throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C894));
                }
                this.NodeCD = wNodeCD;
            }
            string wNotificationCD;
            Code_MessageCD_SendxxxEx.CheckResultCode wCheckResultNotificationCD;
            // The caller's default is checked just like a given -c, so an invalid default also
            // fails with C892.
            wCheckResultNotificationCD = Code_MessageCD_SendxxxEx.Check(wEXEArguments[c_NotificationCD], out wNotificationCD);
            if (wCheckResultNotificationCD != Code_MessageCD_SendxxxEx.CheckResultCode.OK)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C892));
            }
            this.NotificationCD = wNotificationCD;
            // Runs on the normalized code and is skipped for a null or empty mask. A mismatch
            // reports the same C892 as a malformed code.
            if (string.IsNullOrEmpty(inNotificationCDMask) == false && CheckMethod.RegularExpression(this.NotificationCD, inNotificationCDMask, true) == false)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C892));
            }

            // The %MessageCD% placeholder is left as it is here.
            this.Subject = wEXEArguments[c_Subject];
            this.Subject = CommandEnvironments.ShrinkMessage(this.Subject);
            // Unlike Message, the subject keeps its shrunk form. It is tested for emptiness before
            // being cut to API_MaximumByteLengthInUTF8_Subject bytes.
            if (this.Subject.Length == 0)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C891));
            }
            this.Subject = ConvertMethod.ShrinkTextUseByteLength(
                                               inText: this.Subject,
                                               inOverflowString: INISendCommand.INIInstance.API_OverflowString_Subject,
                                               inTargetByteLength: INISendCommand.INIInstance.API_MaximumByteLengthInUTF8_Subject);

            this.Message = wEXEArguments[c_Message];
            // Without -m, the text comes from GetFileMessage, which finds the -f and -e values
            // under the same switch names.
            if (string.IsNullOrEmpty(this.Message) == true)
            {
                this.Message = SendCommandArguments.GetFileMessage(this.Exec1.MyResource, wEXEArguments);
            }
            // Checked on a shrunk copy; the body itself is only cut to
            // API_MaximumByteLengthInUTF8_Body bytes below.
            if (CommandEnvironments.ShrinkMessage(this.Message).Length == 0)
            {
                throw new ErrorException(this.Exec1.MyResource.GetMessage(c_C890));
            }
            this.Message = ConvertMethod.ShrinkTextUseByteLength(
                                               inText: this.Message,
                                              inOverflowString: INISendCommand.INIInstance.API_OverflowString_Body,
                                              inTargetByteLength: INISendCommand.INIInstance.API_MaximumByteLengthInUTF8_Body);
        }

        #endregion
    }
}
