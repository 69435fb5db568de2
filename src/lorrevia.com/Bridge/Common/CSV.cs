namespace lorrevia.com.Bridge.Common {
  using System.Collections.Generic;
  using System.Text;

  /// <summary>
  /// One CSV record. Items holding a comma, a quote, a line break or outer blanks are quoted, with
  /// inner quotes doubled.
  /// </summary>
  public class CSV {
    /// <summary>
    /// Plain trims the blanks around unquoted items (hand-written files); AllLine keeps every
    /// character of the line (files the programs wrote themselves).
    /// </summary>
    public enum StringStyle {
      Plain,
      AllLine,
    }

    public CSV(int inCount) {
      m_Items = new string[inCount];
    }

    /// <summary>
    /// Parses one line; an empty line has no items.
    /// </summary>
    public CSV(string inText, CSV.StringStyle inStringStyle) {
      List<string> items = new List<string>();
      if (!string.IsNullOrEmpty(inText)) {
        StringBuilder item = new StringBuilder();
        bool quoted = false;
        bool wasQuoted = false;
        for (int i = 0; i < inText.Length; i++) {
          char c = inText[i];
          if (quoted) {
            if (c != '"') {
              item.Append(c);
            } else if (i + 1 < inText.Length && inText[i + 1] == '"') {
              item.Append(c);
              i++;
            } else {
              quoted = false;
            }
          } else if (c == '"') {
            // A quote opens a quoted item; blanks before it are dropped.
            item.Length = 0;
            quoted = true;
            wasQuoted = true;
          } else if (c == ',') {
            items.Add(doItem(item, wasQuoted, inStringStyle));
            item.Length = 0;
            wasQuoted = false;
          } else if (!wasQuoted) {
            item.Append(c);
          }
        }
        items.Add(doItem(item, wasQuoted, inStringStyle));
      }
      m_Items = items.ToArray();
    }

    private static string doItem(StringBuilder inItem, bool inQuoted, CSV.StringStyle inStringStyle) {
      return (inQuoted || inStringStyle == StringStyle.AllLine) ? inItem.ToString() : inItem.ToString().Trim();
    }

    public string this[int inIndex] {
      get {
        return m_Items[inIndex];
      }
      set {
        m_Items[inIndex] = value;
      }
    }

    public string[] Items {
      get {
        return m_Items;
      }
    }

    public string Plain {
      get {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < m_Items.Length; i++) {
          if (i > 0) {
            sb.Append(',');
          }
          string item = m_Items[i] ?? string.Empty;
          if (item.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 || item.Trim().Length != item.Length) {
            sb.Append('"').Append(item.Replace("\"", "\"\"")).Append('"');
          } else {
            sb.Append(item);
          }
        }
        return sb.ToString();
      }
    }

    private string[] m_Items;
  }
}
