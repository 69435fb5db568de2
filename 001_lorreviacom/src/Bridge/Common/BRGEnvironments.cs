namespace lorrevia.com.Bridge.Common {
  using System;
  using System.IO;

  /// <summary>
  /// Folders of a system of the framework. INI files are read from the folder of the running
  /// program, logs go to its "Log" folder.
  /// </summary>
  public class BRGEnvironments {
    public BRGEnvironments(string inSystemCD) {
      SystemCD = inSystemCD;
    }

    public string SystemCD { get; private set; }

    public string INIFileFolderPath {
      get {
        return AppDomain.CurrentDomain.BaseDirectory;
      }
    }

    public static string GetLogFolderPath() {
      return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
    }
  }
}
