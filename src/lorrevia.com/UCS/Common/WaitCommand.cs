/*
 * Each class holds a WaitMutex for its object's lifetime and disposes it on release. Each mutex is
 * named after its class, so admin, read and each send command get separate names. WaitCommandSend
 * also decides whether its command may be called again by comparing the stored call history with
 * that command's limit from INISendCommand. It loads the history only when first needed, and Save
 * writes nothing unless CheckCallTimes or the property loaded it.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    #region Admin

    public class WaitCommandAdmin : DisposeBase
    {
        #region Constructors

        public WaitCommandAdmin()
        {
            this.AddRelease(this.doRelease);
            // string.Join over a single string returns it unchanged, so the name is just the full
            // type name, lorrevia.com.UCS.Common.WaitCommandAdmin.
            this.m_WaitMutex = new WaitMutex(string.Join(".", typeof(WaitCommandAdmin).ToString()));
        }

        #endregion

        #region fields

        private WaitMutex m_WaitMutex;

        #endregion

        #region Release

        private void doRelease()
        {
            if (this.m_WaitMutex != null)
            {
                this.m_WaitMutex.Dispose();
            }
        }

        #endregion
    }


    #endregion

    #region Read

    public class WaitCommandRead : DisposeBase
    {
        #region Constructors

        public WaitCommandRead()
        {
            this.AddRelease(this.doRelease);
            // Named lorrevia.com.UCS.Common.WaitCommandRead, distinct from the admin and send
            // names.
            this.m_WaitMutex = new WaitMutex(string.Join(".", typeof(WaitCommandRead).ToString()));
        }

        #endregion

        #region fields

        private WaitMutex m_WaitMutex;

        #endregion

        #region Release

        private void doRelease()
        {
            if (this.m_WaitMutex != null)
            {
                this.m_WaitMutex.Dispose();
            }
        }

        #endregion
    }

    #endregion

    #region Send

    public class WaitCommandSend : DisposeBase
    {
        #region Constructors

        public WaitCommandSend(CommandNameCode inCommandName)
        {
            this.AddRelease(this.doRelease);

            this.CommandName = inCommandName;
            // The command name is appended, as in
            // lorrevia.com.UCS.Common.WaitCommandSend.SendError, so each command has its own
            // mutex.
            this.m_WaitMutex = new WaitMutex(string.Join(".", typeof(WaitCommandSend).ToString(), this.CommandName.ToString()));
            this.m_INISendCommandHistory = null;
            // -1 until CheckCallTimes assigns the limit for this command.
            this.MaximumCount = -1;
        }

        #endregion

        #region Properties

        public CommandNameCode CommandName { get; private set; }

        public INISendCommandHistory INISendCommandHistory
        {
            // Loads the history for this command on first access and keeps it for Save.
            get
            {
                if (this.m_INISendCommandHistory == null)
                {
                    this.m_INISendCommandHistory = new INISendCommandHistory(CommandName);
                }
                return this.m_INISendCommandHistory;
            }
        }

        public int MaximumCount { get; private set; }

        #endregion

        #region fields
        private WaitMutex m_WaitMutex;

        private INISendCommandHistory m_INISendCommandHistory;

        #endregion

        #region Methods

        /// <summary>
        /// Reassigns MaximumCount from INISendCommand on every call and returns false once the
        /// history holds as many call times as the limit. For example, SendInfo with limit 100
        /// returns false at 100 stored entries and true at 99. A limit of 0 always returns false.
        /// </summary>
        public bool CheckCallTimes()
        {
            if (this.CommandName == CommandNameCode.ChangeNotification)
            {
                this.MaximumCount = INISendCommand.INIInstance.ChangeNotificationMaximumCount;
            }
            else if (this.CommandName == CommandNameCode.SendInfo)
            {
                this.MaximumCount = INISendCommand.INIInstance.SendInfoMaximumCount;
            }
            else if (this.CommandName == CommandNameCode.SendWarning)
            {
                this.MaximumCount = INISendCommand.INIInstance.SendWarningMaximumCount;
            }
            else if (this.CommandName == CommandNameCode.SendError)
            {
                this.MaximumCount = INISendCommand.INIInstance.SendErrorMaximumCount;
            }
            else if (this.CommandName == CommandNameCode.SendCustom0)
            {
                this.MaximumCount = INISendCommand.INIInstance.SendCustom0MaximumCount;
            }
            else
            {
                this.MaximumCount = INISendCommand.INIInstance.SendCustom1MaximumCount;
            }
            // A limit of -1 returns before the history is touched, so no history is loaded and
            // Save then writes nothing.
            if (this.MaximumCount == -1)
            {
                return true;
            }
            if (this.INISendCommandHistory.CallTimes.Length >= this.MaximumCount)
            {
                return false;
            }
            return true;
        }

        public void Save()
        {
            // Nothing to write if the history was never accessed.
            if (this.m_INISendCommandHistory == null)
            {
                return;
            }
            this.INISendCommandHistory.Save();
        }

        #endregion

        #region Release
        private void doRelease()
        {
            // Null-safe, so release works even if construction stopped before the mutex was
            // assigned.
            if (this.m_WaitMutex == null)
            {
                return;
            }
            this.m_WaitMutex.Dispose();
        }
        #endregion
    }

    #endregion
}
