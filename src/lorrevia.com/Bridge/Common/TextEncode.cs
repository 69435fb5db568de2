/*
 * Returns the Shift_JIS text encoding, looked up by name on each access.
 */
namespace lorrevia.com.Bridge.Common {
  using System.Text;

  public static class TextEncode {
    public static Encoding Shift_JIS {
      get {
        return Encoding.GetEncoding("shift_jis");
      }
    }
  }
}
