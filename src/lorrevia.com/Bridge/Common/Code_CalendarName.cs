namespace lorrevia.com.Bridge.Common {
  /// <summary>
  /// Calendar name: 1 to 64 characters without control characters; blanks around it are dropped.
  /// </summary>
  public static class Code_CalendarName {
    public enum CheckResultCode {
      OK = 0,
      Empty = 1,
      Length = 2,
      Character = 3,
    }

    public static CheckResultCode Check(string inCalendarName, out string outCalendarName) {
      return (CheckResultCode)Code_OwnerCD.CheckCode(inCalendarName, @"^\P{Cc}+$", 64, out outCalendarName);
    }
  }
}
