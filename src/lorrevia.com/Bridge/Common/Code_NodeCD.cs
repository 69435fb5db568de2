namespace lorrevia.com.Bridge.Common {
  /// <summary>
  /// Node code: 1 to 64 letters, digits, '-', '_' or '.'; blanks around it are dropped.
  /// </summary>
  public static class Code_NodeCD {
    public enum CheckResultCode {
      OK = 0,
      Empty = 1,
      Length = 2,
      Character = 3,
    }

    public static CheckResultCode Check(string inNodeCD, out string outNodeCD) {
      return (CheckResultCode)Code_OwnerCD.CheckCode(inNodeCD, "^[A-Za-z0-9_.-]+$", 64, out outNodeCD);
    }
  }
}
