namespace lorrevia.com.Bridge.Common {
  using System;
  using System.Diagnostics;
  using System.IO;
  using System.Text;

  /// <summary>
  /// Base of the console programs. Numbered messages are written to the log file
  /// Log/&lt;application&gt;_yyyyMMdd.log beside the program; information and warnings also go to the
  /// console, errors are shown on the console by the caller.
  /// </summary>
  public abstract class ConsoleBase {
    protected ConsoleBase(string inSystemCD, ResourceBase inResource, bool inWriteEventLog) {
      m_SystemCD = inSystemCD;
      MyResource = inResource;
      m_WriteEventLog = inWriteEventLog;
    }

    public ResourceBase MyResource { get; private set; }

    public abstract void Run();

    /// <summary>
    /// Runs Run between a start and an end line in the log.
    /// </summary>
    public void Run_Control() {
      doWriteLog(m_SystemCD, MyResource, m_WriteEventLog, EventLogEntryType.Information, "Start " + string.Join(" ", Environment.GetCommandLineArgs()));
      Run();
      doWriteLog(m_SystemCD, MyResource, m_WriteEventLog, EventLogEntryType.Information, "End ExitCode=" + Environment.ExitCode.ToString());
    }

    public void WriteInformationMessage(int inMessageNo, params string[] inArgs) {
      string message = MyResource.GetMessage(inMessageNo, inArgs);
      ConsoleCommon.WriteLine(message, ConsoleColor.Gray);
      doWriteLog(m_SystemCD, MyResource, m_WriteEventLog, EventLogEntryType.Information, message);
    }

    public void WriteWarningMessage(int inMessageNo, params string[] inArgs) {
      string message = MyResource.GetMessage(inMessageNo, inArgs);
      ConsoleCommon.WriteLine(message, ConsoleColor.Yellow);
      doWriteLog(m_SystemCD, MyResource, m_WriteEventLog, EventLogEntryType.Warning, message);
    }

    public void WriteErrorMessage(int inMessageNo, params string[] inArgs) {
      doWriteLog(m_SystemCD, MyResource, m_WriteEventLog, EventLogEntryType.Error, MyResource.GetMessage(inMessageNo, inArgs));
    }

    /// <summary>
    /// Logs an unexpected exception with its stack trace.
    /// </summary>
    public void WriteExceptionMessage(Exception inException) {
      doWriteLog(m_SystemCD, MyResource, m_WriteEventLog, EventLogEntryType.Error, inException.ToString());
    }

    /// <summary>
    /// For Main, where no instance exists: logs the exception, and with inConsole shows it on
    /// the error output too.
    /// </summary>
    public static void WriteExceptionMessage(bool inConsole, string inSystemCD, ResourceBase inResource, Exception inException) {
      if (inConsole) {
        ConsoleCommon.WriteLine_Error(inException.Message, ConsoleColor.Red);
      }
      doWriteLog(inSystemCD, inResource, false, EventLogEntryType.Error, inException.ToString());
    }

    private static void doWriteLog(string inSystemCD, ResourceBase inResource, bool inWriteEventLog, EventLogEntryType inType, string inMessage) {
      string folder = BRGEnvironments.GetLogFolderPath();
      Directory.CreateDirectory(folder);
      string path = Path.Combine(folder, inResource.ApplicationName + "_" + DateTime.Now.ToString("yyyyMMdd") + ".log");
      string line = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " [" + inSystemCD + "][" + inType.ToString() + "] " + inMessage;
      File.AppendAllText(path, line + Environment.NewLine, Encoding.UTF8);
      if (inWriteEventLog) {
        EventLog.WriteEntry(inSystemCD, inMessage, inType);
      }
    }

    private string m_SystemCD;
    private bool m_WriteEventLog;
  }
}
