namespace lorrevia.com.Bridge.Common {
  using System;
  using System.Runtime.InteropServices;

  public static class UniversalName {
    private const int c_UniversalNameInfoLevel = 1;
    private const int c_NoError = 0;

    [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
    private static extern int WNetGetUniversalName(string lpLocalPath, int dwInfoLevel, IntPtr lpBuffer, ref int lpBufferSize);

    /// <summary>
    /// A path on a mapped network drive in its UNC form (\\server\share\...); any other path, or
    /// a system without mapped drives, gives the path back unchanged.
    /// </summary>
    public static string GetUniversalFileName(string inFilePath) {
      if (Environment.OSVersion.Platform != PlatformID.Win32NT) {
        return inFilePath;
      }
      int size = 1024;
      IntPtr buffer = Marshal.AllocHGlobal(size);
      try {
        if (WNetGetUniversalName(inFilePath, c_UniversalNameInfoLevel, buffer, ref size) != c_NoError) {
          return inFilePath;
        }
        // UNIVERSAL_NAME_INFO holds one pointer to the name.
        return Marshal.PtrToStringUni(Marshal.ReadIntPtr(buffer));
      } finally {
        Marshal.FreeHGlobal(buffer);
      }
    }
  }
}
