namespace lorrevia.com.Bridge.Common {
  using System;
  using System.IO;

  /// <summary>
  /// Folders of a system of the framework. Every system keeps its INI files in the folder of the
  /// running program and its logs in that folder's "Log" folder.
  /// </summary>
  public class BRGEnvironments {
    public BRGEnvironments(string inSystemCD) {
    }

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
