namespace lorrevia.com.Bridge.Common {
  using System;

  public static class GUID {
    /// <summary>
    /// A new GUID as 32 hexadecimal characters without hyphens.
    /// </summary>
    public static string GetGUID() {
      return Guid.NewGuid().ToString("N");
    }
  }
}
