namespace lorrevia.com.Bridge.Common {
  using System.Text.RegularExpressions;

  /// <summary>
  /// Owner code: 1 to 32 letters, digits, '-' or '_'; blanks around it are dropped.
  /// </summary>
  public static class Code_OwnerCD {
    public enum CheckResultCode {
      OK = 0,
      Empty = 1,
      Length = 2,
      Character = 3,
    }

    public static CheckResultCode Check_All(string inOwnerCD, out string outOwnerCD) {
      return (CheckResultCode)CheckCode(inOwnerCD, "^[A-Za-z0-9_-]+$", 32, out outOwnerCD);
    }

    /// <summary>
    /// The check the code checkers share: the trimmed text must be non-empty, at most
    /// inMaxLength long and match inPattern. Returns the CheckResultCode value.
    /// </summary>
    internal static int CheckCode(string inCode, string inPattern, int inMaxLength, out string outCode) {
      outCode = (inCode ?? string.Empty).Trim();
      if (outCode.Length == 0) {
        return (int)CheckResultCode.Empty;
      }
      if (outCode.Length > inMaxLength) {
        return (int)CheckResultCode.Length;
      }
      if (!Regex.IsMatch(outCode, inPattern)) {
        return (int)CheckResultCode.Character;
      }
      return (int)CheckResultCode.OK;
    }
  }
}
