namespace lorrevia.com.Bridge.Common {
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.Text.RegularExpressions;

  public static class ConvertMethod {
    /// <summary>
    /// Replaces every key (e.g. "%OwnerCD%") by its value; a null text stays null.
    /// </summary>
    public static string StringReplace(string inString, Dictionary<string, string> inKeyValues, bool inIgnoreCase) {
      if (inString == null) {
        return null;
      }
      string result = inString;
      foreach (KeyValuePair<string, string> keyValue in inKeyValues) {
        string value = keyValue.Value ?? string.Empty;
        result = Regex.Replace(result, Regex.Escape(keyValue.Key), m => value, inIgnoreCase ? RegexOptions.IgnoreCase : RegexOptions.None);
      }
      return result;
    }

    /// <summary>
    /// Writes CR, LF and the backslash itself as \r, \n and \\ so the text fits on one line.
    /// </summary>
    public static string NewLine2Escape(string inText) {
      return inText.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
    }

    /// <summary>
    /// Reverses NewLine2Escape.
    /// </summary>
    public static string Escape2NewLine(string inText) {
      return Regex.Replace(inText, @"\\([\\rn])", m => m.Groups[1].Value == "r" ? "\r" : m.Groups[1].Value == "n" ? "\n" : "\\");
    }

    public static byte[] String2UTF8Byte(string inText) {
      return Encoding.UTF8.GetBytes(inText);
    }

    public static string UTF8Byte2String(byte[] inBytes) {
      return Encoding.UTF8.GetString(inBytes);
    }

    public static byte[] Int2BigEndianBytes(int inValue) {
      return new[] { (byte)(inValue >> 24), (byte)(inValue >> 16), (byte)(inValue >> 8), (byte)inValue };
    }

    public static int BigEndianBytes2Int(byte[] inBytes) {
      return (inBytes[0] << 24) | (inBytes[1] << 16) | (inBytes[2] << 8) | inBytes[3];
    }

    public static string Byte2Base64(byte[] inBytes) {
      return Convert.ToBase64String(inBytes);
    }

    public static byte[] Base642Byte(string inBase64) {
      return Convert.FromBase64String(inBase64);
    }

    /// <summary>
    /// Base64 of UTF-8 text back to the text; bad Base64 throws FormatException.
    /// </summary>
    public static string Base64_UTF82String(string inBase64) {
      return UTF8Byte2String(Base642Byte(inBase64));
    }

    /// <summary>
    /// The framework's Base64 form of a text (UTF-8), used for BSTRX and database columns.
    /// </summary>
    internal static string String2Base64Extension(string inText) {
      return Byte2Base64(String2UTF8Byte(inText));
    }

    internal static string Base64Extension2String(string inBase64) {
      return Base64_UTF82String(inBase64);
    }

    /// <summary>
    /// Cuts the text so that it and inOverflowString together take at most inTargetByteLength
    /// UTF-8 bytes; a text that fits is returned unchanged.
    /// </summary>
    public static string ShrinkTextUseByteLength(string inText, string inOverflowString, int inTargetByteLength) {
      if (Encoding.UTF8.GetByteCount(inText) <= inTargetByteLength) {
        return inText;
      }
      int room = inTargetByteLength - Encoding.UTF8.GetByteCount(inOverflowString);
      int length = 0;
      int bytes = 0;
      while (length < inText.Length) {
        // A surrogate pair is kept or cut as one character.
        int step = char.IsHighSurrogate(inText[length]) && length + 1 < inText.Length ? 2 : 1;
        int stepBytes = Encoding.UTF8.GetByteCount(inText.Substring(length, step));
        if (bytes + stepBytes > room) {
          break;
        }
        bytes += stepBytes;
        length += step;
      }
      return inText.Substring(0, length) + inOverflowString;
    }
  }
}
