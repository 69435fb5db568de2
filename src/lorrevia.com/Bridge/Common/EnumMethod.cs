namespace lorrevia.com.Bridge.Common {
  using System;

  public static class EnumMethod {
    /// <summary>
    /// Parses a member name only: numbers and names the enum does not define are refused.
    /// </summary>
    public static bool TryParse<T>(string inText, bool inIgnoreCase, out T outValue) where T : struct {
      if (string.IsNullOrEmpty(inText) || char.IsDigit(inText.Trim()[0]) || inText.Trim().StartsWith("-")
          || !Enum.TryParse(inText, inIgnoreCase, out outValue) || !Enum.IsDefined(typeof(T), outValue)) {
        outValue = default(T);
        return false;
      }
      return true;
    }
  }
}
