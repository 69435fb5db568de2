namespace lorrevia.com.Bridge.Common {
  using System.Text.RegularExpressions;

  public static class CheckMethod {
    public static bool RegularExpression(string inText, string inPattern, bool inIgnoreCase) {
      return Regex.IsMatch(inText ?? string.Empty, inPattern, inIgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
    }

    /// <summary>
    /// With inSlimText every run of blanks and line breaks counts as one blank, and the ends are
    /// trimmed, before matching.
    /// </summary>
    public static bool RegularExpression(string inText, string inPattern, bool inIgnoreCase, bool inSlimText) {
      string text = inText ?? string.Empty;
      if (inSlimText) {
        text = Regex.Replace(text, @"\s+", " ").Trim();
      }
      return RegularExpression(text, inPattern, inIgnoreCase);
    }

    /// <summary>
    /// True when the text is one or more digits 0-9 and nothing else.
    /// </summary>
    public static bool IsSuji(string inText) {
      return !string.IsNullOrEmpty(inText) && Regex.IsMatch(inText, "^[0-9]+$");
    }
  }
}
