namespace lorrevia.com.Bridge.Common {
  /// <summary>
  /// Notification code of the send commands, e.g. "9300-050-D" or "MSG9999-999-X": up to 8
  /// letters or digits, '-', 3 digits, '-', one letter. It is written in capitals.
  /// </summary>
  public static class Code_MessageCD_SendxxxEx {
    public enum CheckResultCode {
      OK = 0,
      Empty = 1,
      Length = 2,
      Character = 3,
    }

    public static CheckResultCode Check(string inMessageCD, out string outMessageCD) {
      CheckResultCode result = (CheckResultCode)Code_OwnerCD.CheckCode(inMessageCD, "^[A-Za-z0-9]{1,8}-[0-9]{3}-[A-Za-z]$", 14, out outMessageCD);
      outMessageCD = outMessageCD.ToUpperInvariant();
      return result;
    }
  }
}
