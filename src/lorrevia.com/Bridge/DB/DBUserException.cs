namespace lorrevia.com.Bridge.DB {
  using lorrevia.com.Bridge.Common;

  /// <summary>
  /// An expected database error shown to the user, e.g. a row to refresh that is gone.
  /// </summary>
  public class DBUserException : UserException {
    public DBUserException(string inMessage) : base(inMessage) {
    }
  }
}
