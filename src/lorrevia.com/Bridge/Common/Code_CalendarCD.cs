namespace lorrevia.com.Bridge.Common {
  /// <summary>
  /// Calendar code: 1 to 32 letters, digits, '-' or '_'; blanks around it are dropped.
  /// </summary>
  public static class Code_CalendarCD {
    public enum CheckResultCode {
      OK = 0,
      Empty = 1,
      Length = 2,
      Character = 3,
    }

    public static CheckResultCode Check(string inCalendarCD, out string outCalendarCD) {
      return (CheckResultCode)Code_OwnerCD.CheckCode(inCalendarCD, "^[A-Za-z0-9_-]+$", 32, out outCalendarCD);
    }
  }
}
