namespace lorrevia.com.Bridge.Common {
  using System;
  using System.IO;

  public static class FileControl {
    /// <summary>
    /// Checks that the text names a file (it need not exist): empty text, a bad path or the path
    /// of a folder is refused.
    /// </summary>
    public static CheckPathResultCode CheckFilePath(string inFilePath, out FileInfo outFileInfo) {
      outFileInfo = null;
      if (string.IsNullOrWhiteSpace(inFilePath)) {
        return CheckPathResultCode.Empty;
      }
      try {
        FileInfo fileInfo = new FileInfo(Path.GetFullPath(inFilePath));
        if (string.IsNullOrEmpty(fileInfo.Name) || Directory.Exists(fileInfo.FullName)) {
          return CheckPathResultCode.Invalid;
        }
        outFileInfo = fileInfo;
        return CheckPathResultCode.OK;
      } catch (Exception) {
        return CheckPathResultCode.Invalid;
      }
    }
  }
}
