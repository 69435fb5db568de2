namespace lorrevia.com.Bridge.Common {
  /// <summary>
  /// A bad command line: the programs answer it with message 9998 and exit code 12.
  /// </summary>
  public class EXEArgumentsErrorException : UserException {
    public EXEArgumentsErrorException(string inMessage) : base(inMessage) {
    }
  }
}
