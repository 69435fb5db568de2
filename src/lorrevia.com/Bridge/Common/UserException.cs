namespace lorrevia.com.Bridge.Common {
  using System;
  using System.Text;

  /// <summary>
  /// An expected error whose message is shown to the user as it is.
  /// </summary>
  public class UserException : Exception {
    public UserException(string inMessage) : base(inMessage) {
    }

    /// <summary>
    /// One loggable text of an exception: type and message of it and of each inner exception.
    /// </summary>
    public static string GetExceptionMessage(Exception inException) {
      StringBuilder sb = new StringBuilder();
      for (Exception ex = inException; ex != null; ex = ex.InnerException) {
        sb.AppendLine(ex.GetType().FullName + ": " + ex.Message);
      }
      return sb.ToString().TrimEnd();
    }
  }
}
