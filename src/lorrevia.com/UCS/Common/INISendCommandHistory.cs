/*
 * Keeps a per-command log of recent call times in an INI file named after the command. The
 * constructor loads the stored times and drops those older than the configured check window. Save
 * appends the current time and writes the pruned list back, so expired entries leave the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    public class INISendCommandHistory
    {
        #region クラス変数
        private const string c_FileName = "UCSSendCommand_{0}.ini";
        #endregion

        #region インスタンス変数
        private INIFile m_INIFile = null;
        #endregion

        #region 呼び出し時刻
        private const string c_CallTimes = "CallTimes";
        public  string[]    CallTimes
        {
            get; private set;
        }
        #endregion

        internal INISendCommandHistory(CommandNameCode inCommandName)
        {
            // The window starts at now minus CheckMinutes; with 10, times from the last ten
            // minutes, including exactly ten minutes ago, are kept.
            UTCDateTime lUTCDateTime = new UTCDateTime(UTCDateTime.NowDateTime.DateTime.AddMinutes(  INISendCommand.INIInstance.CheckMinutes * -1));
            m_INIFile = new INIFile(INISystem.INIFileFolderPath,
                                    string.Format(c_FileName, inCommandName.ToString()),
                                    false,
                                    false);
            List<string> lLastCallTimes = new List<string>();
            foreach (string lCallTime in m_INIFile[c_CallTimes].Params)
            {
                UTCDateTime lBeforeTime = new UTCDateTime(lCallTime);
                if (lUTCDateTime.DateTime <= lBeforeTime.DateTime)
                {
                    // Kept times are rewritten in the millisecond save format.
                    lLastCallTimes.Add(lBeforeTime.SaveDateTimeWithMillisec);
                }
            }
            CallTimes = lLastCallTimes.ToArray();
        }

        public void Save()
        {
            List<string> lList = new List<string>(CallTimes);
            // The new entry is appended to the pruned in-memory list, and that list replaces the
            // stored section.
            lList.Add(UTCDateTime.NowDateTime.SaveDateTimeWithMillisec);
            CallTimes = lList.ToArray();
            m_INIFile[c_CallTimes].Params = CallTimes;
            m_INIFile.Save(UCSEnvironments.SystemCD);
        }
    }
}
