/*
 * Loads the send-command settings once from UCSSendCommand.ini in INISystem.INIFileFolderPath,
 * giving each key a fallback value at read time, and shares them through the INIInstance
 * singleton. WaitCommandSend reads the call limits from it, SendCommandAPIControl the retry count
 * and interval, and SendCommandArgumentsAPI the subject and body byte limits with their overflow
 * strings. Only the info, warning and error limits can change after loading. Their setters record
 * a change, and Save reopens the file and writes back just those changed keys.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    public class INISendCommand
    {
        // Singleton
        private static INISendCommand s_INISendCommand;

        /// <summary>
        /// Lazily created on first access with no locking, so two threads touching it at once could
        /// each build an instance, each reading the settings file; the one assigned last is kept.
        /// </summary>
        public static INISendCommand INIInstance
        {
            get
            {
                if (s_INISendCommand == null)
                {
                    s_INISendCommand = new INISendCommand();
                }
                return INISendCommand.s_INISendCommand;
            }
        }

        private const string c_FileName = "UCSSendCommand.ini";

        private const string c_CheckMinutes = "CheckMinutes";
        public int CheckMinutes { get; private set; }
        private const string c_ChangeNotificationMaximumCount = "ChangeNotificationMaximumCount";
        /// <summary>
        /// Call limit for ChangeNotification, which WaitCommandSend compares against the stored
        /// call history; read with fallback 50.
        /// </summary>
        public int ChangeNotificationMaximumCount { get; private set; }
        private const string c_SendInfoMaximumCount = "SendInfoMaximumCount";
        private int m_SendInfoMaximumCount;
        /// <summary>
        /// Set only by the setter, and only when the value really changes. The constructor writes
        /// m_SendInfoMaximumCount directly, so loading never marks it and Save leaves the key
        /// alone.
        /// </summary>
        private bool m_UpdatedSendInfoMaximumCount;
        public int SendInfoMaximumCount
        {
            get { return m_SendInfoMaximumCount; }
            set
            {
                // Assigning the current value does nothing: with 100 loaded, setting 100 leaves
                // the flag false, while setting 150 stores it and flags the key for Save. The
                // warning and error counts below work the same way.
                if (m_SendInfoMaximumCount != value)
                {
                    m_SendInfoMaximumCount = value;
                    m_UpdatedSendInfoMaximumCount = true;
                }
            }
        }
        private const string c_SendWarningMaximumCount = "SendWarningMaximumCount";
        private int m_SendWarningMaximumCount;
        private bool m_UpdatedSendWarningMaximumCount;
        public int SendWarningMaximumCount
        {
            get { return m_SendWarningMaximumCount; }
            set
            {
                if (m_SendWarningMaximumCount != value)
                {
                    m_SendWarningMaximumCount = value;
                    m_UpdatedSendWarningMaximumCount = true;
                }
            }
        }
        private const string c_SendErrorMaximumCount = "SendErrorMaximumCount";
        private int m_SendErrorMaximumCount;
        private bool m_UpdatedSendErrorMaximumCount;
        public int SendErrorMaximumCount
        {
            get { return m_SendErrorMaximumCount; }
            set
            {
                if (m_SendErrorMaximumCount != value)
                {
                    m_SendErrorMaximumCount = value;
                    m_UpdatedSendErrorMaximumCount = true;
                }
            }
        }

        private const string c_SendErrorEx_DefaultNotificationCD = "SendErrorEx_DefaultNotificationCD";
        public string SendErrorEx_DefaultNotificationCD { get; private set; }
        private const string c_SendWarningEx_DefaultNotificationCD = "SendWarningEx_DefaultNotificationCD";
        public string SendWarningEx_DefaultNotificationCD { get; private set; }
        private const string c_SendInfoEx_DefaultNotificationCD = "SendInfoEx_DefaultNotificationCD";
        public string SendInfoEx_DefaultNotificationCD { get; private set; }
        private const string c_SendErrorEx_NotificationCDMask = "SendErrorEx_NotificationCDMask";
        /// <summary>
        /// Masks are read as text with an empty fallback. SendCommandArgumentsAPI skips its
        /// regular-expression check on the notification code when the mask it is given is null or
        /// empty.
        /// </summary>
        public string SendErrorEx_NotificationCDMask { get; private set; }
        private const string c_SendWarningEx_NotificationCDMask = "SendWarningEx_NotificationCDMask";
        public string SendWarningEx_NotificationCDMask { get; private set; }
        private const string c_SendInfoEx_NotificationCDMask = "SendInfoEx_NotificationCDMask";
        public string SendInfoEx_NotificationCDMask { get; private set; }
        private const string c_SendCustom0MaximumCount = "SendCustom0MaximumCount";
        /// <summary>
        /// Call limits for SendCustom0 and SendCustom1, read with fallback 500. WaitCommandSend
        /// uses the SendCustom1 value for any command name it has not matched earlier.
        /// </summary>
        public int SendCustom0MaximumCount { get; private set; }
        private const string c_SendCustom1MaximumCount = "SendCustom1MaximumCount";
        public int SendCustom1MaximumCount { get; private set; }

        private const string c_API_MaximumByteLengthInUTF8_Subject = "API_MaximumByteLengthInUTF8__Subject";
        /// <summary>
        /// Target UTF-8 byte length that SendCommandArgumentsAPI passes to ShrinkTextUseByteLength
        /// for the subject, together with API_OverflowString_Subject; fallback 512.
        /// </summary>
        public int API_MaximumByteLengthInUTF8_Subject { get; private set; }
        private const string c_API_OverflowString_Subject = "API_OverflowString_Subject";
        public string API_OverflowString_Subject { get; private set; }

        private const string c_API_MaximumByteLengthInUTF8_Body = "API_MaximumByteLengthInUTF8_Body";
        /// <summary>
        /// Same role for the message body, with a fallback of 8000 bytes.
        /// </summary>
        public int API_MaximumByteLengthInUTF8_Body { get; private set; }
        private const string c_API_OverflowString_Body = "API_OverflowString_Body";
        public string API_OverflowString_Body { get; private set; }

        private const string c_API_MaximumRetry = "API_MaximumRetry";
        /// <summary>
        /// Read by SendCommandAPIControl.CallAPI_RetryControl, which throws once its attempt count
        /// exceeds this value. With the fallback 5, up to six attempts are made, with five waits of
        /// API_RetryIntervalMilliseconds (fallback 1000) between them.
        /// </summary>
        public int API_MaximumRetry { get; private set; }
        private const string c_API_RetryIntervalMilliseconds = "API_RetryIntervalMilliseconds";
        public int API_RetryIntervalMilliseconds { get; private set; }

        /// <summary>
        /// Private, so instances come only from INIInstance. Each value is read once here, and
        /// later edits to the file are not seen by this instance. The three changeable counts are
        /// loaded into their backing fields, bypassing the setters, so their update flags start
        /// false.
        /// </summary>
        private INISendCommand()
        {
            INIFile wINIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);
            this.CheckMinutes = wINIFile[c_CheckMinutes].GetIntSingleValue(60);
            this.ChangeNotificationMaximumCount = wINIFile[c_ChangeNotificationMaximumCount].GetIntSingleValue(50);
            this.m_SendInfoMaximumCount = wINIFile[c_SendInfoMaximumCount].GetIntSingleValue(100);
            this.m_SendWarningMaximumCount = wINIFile[c_SendWarningMaximumCount].GetIntSingleValue(100);
            this.m_SendErrorMaximumCount = wINIFile[c_SendErrorMaximumCount].GetIntSingleValue(100);
            this.SendErrorEx_DefaultNotificationCD = wINIFile[c_SendErrorEx_DefaultNotificationCD].GetStringSingleValue("9100-010-A");
            this.SendWarningEx_DefaultNotificationCD = wINIFile[c_SendWarningEx_DefaultNotificationCD].GetStringSingleValue("9200-030-C");
            this.SendInfoEx_DefaultNotificationCD = wINIFile[c_SendInfoEx_DefaultNotificationCD].GetStringSingleValue("9300-050-D");
            this.SendErrorEx_NotificationCDMask = wINIFile[c_SendErrorEx_NotificationCDMask].GetStringSingleValue(string.Empty);
            this.SendWarningEx_NotificationCDMask = wINIFile[c_SendWarningEx_NotificationCDMask].GetStringSingleValue(string.Empty);
            this.SendInfoEx_NotificationCDMask = wINIFile[c_SendInfoEx_NotificationCDMask].GetStringSingleValue(string.Empty);
            this.SendCustom0MaximumCount = wINIFile[c_SendCustom0MaximumCount].GetIntSingleValue(500);
            this.SendCustom1MaximumCount = wINIFile[c_SendCustom1MaximumCount].GetIntSingleValue(500);
            this.API_MaximumByteLengthInUTF8_Subject = wINIFile[c_API_MaximumByteLengthInUTF8_Subject].GetIntSingleValue(512);
            this.API_OverflowString_Subject = wINIFile[c_API_OverflowString_Subject].GetStringSingleValue("…");
            this.API_MaximumByteLengthInUTF8_Body = wINIFile[c_API_MaximumByteLengthInUTF8_Body].GetIntSingleValue(8000);
            this.API_OverflowString_Body = wINIFile[c_API_OverflowString_Body].GetStringSingleValue("…");
            this.API_MaximumRetry = wINIFile[c_API_MaximumRetry].GetIntSingleValue(5);
            this.API_RetryIntervalMilliseconds = wINIFile[c_API_RetryIntervalMilliseconds].GetIntSingleValue(1000);
        }

        /// <summary>
        /// Opens the file afresh and sets only the counts whose setters recorded a change; the
        /// other properties have private setters and are never written. The flags are not cleared,
        /// so every later Save writes those keys again.
        /// </summary>
        public void Save()
        {
            INIFile wINIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);
            if (this.m_UpdatedSendInfoMaximumCount)
            {
                wINIFile[c_SendInfoMaximumCount].SetIntSingleValue(this.m_SendInfoMaximumCount);
            }
            if (this.m_UpdatedSendWarningMaximumCount)
            {
                wINIFile[c_SendWarningMaximumCount].SetIntSingleValue(this.m_SendWarningMaximumCount);
            }
            if (this.m_UpdatedSendErrorMaximumCount)
            {
                wINIFile[c_SendErrorMaximumCount].SetIntSingleValue(this.m_SendErrorMaximumCount);
            }
            wINIFile.Save(UCSEnvironments.SystemCD);
        }
    }
}
