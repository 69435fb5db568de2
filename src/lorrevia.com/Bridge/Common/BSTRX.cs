/*
 * Holds a fixed or parsed list of strings and turns it into one text and back. Plain escapes each
 * item, writing backslash as two backslashes and tab as backslash t, then joins the items with
 * tabs. The parsing constructor undoes this, first decoding Base64Extension when that style is
 * given. Parsing the Plain text of a list gives back the same items, except that null items come
 * back as empty strings.
 */
namespace lorrevia.com.Bridge.Common {
  using System.Collections.Generic;
  using System.Text;

  /// <summary>
  /// A list of strings kept as one text: the items joined by a tab, with tab and backslash inside
  /// an item escaped (Plain), or that text in Base64 (Base64Extension).
  /// </summary>
  public class BSTRX {
    private const char c_Separator = '\t';
    private const char c_Escape = '\\';

    public enum StringStyle {
      Plain,
      Base64Extension,
    }

    /// <summary>
    /// All items start as null; Plain writes a null item as an empty string.
    /// </summary>
    public BSTRX(int inCount) {
      m_Items = new string[inCount];
    }

    public BSTRX(string inText, BSTRX.StringStyle inStringStyle) {
      string plain = inStringStyle == StringStyle.Base64Extension ? ConvertMethod.Base64Extension2String(inText) : inText;
      List<string> items = new List<string>();
      StringBuilder item = new StringBuilder();
      for (int i = 0; i < plain.Length; i++) {
        char c = plain[i];
        // A backslash followed by t becomes a tab, and a backslash followed by any other character
        // keeps that character. A lone backslash at the very end fails the length test and is kept
        // as it is.
        if (c == c_Escape && i + 1 < plain.Length) {
          i++;
          item.Append(plain[i] == 't' ? c_Separator : plain[i]);
        } else if (c == c_Separator) {
          items.Add(item.ToString());
          item.Length = 0;
        } else {
          item.Append(c);
        }
      }
      // The last item is always added, so an empty text gives one empty item and "a\tb" gives two
      // items.
      items.Add(item.ToString());
      m_Items = items.ToArray();
    }

    public string this[int inIndex] {
      get {
        return m_Items[inIndex];
      }
      set {
        m_Items[inIndex] = value;
      }
    }

    public string Plain {
      get {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < m_Items.Length; i++) {
          if (i > 0) {
            sb.Append(c_Separator);
          }
          // Backslashes are replaced before tabs. Otherwise the backslash added for a tab would be
          // doubled too. For example, an item holding "a", a tab and "b" becomes "a\tb" with a
          // literal backslash.
          sb.Append((m_Items[i] ?? string.Empty).Replace("\\", "\\\\").Replace("\t", "\\t"));
        }
        return sb.ToString();
      }
    }

    public string Base64Extension {
      get {
        return ConvertMethod.String2Base64Extension(Plain);
      }
    }

    private string[] m_Items;
  }
}
