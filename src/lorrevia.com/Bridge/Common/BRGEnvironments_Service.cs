namespace lorrevia.com.Bridge.Common {
  /// <summary>
  /// Names of the framework's services.
  /// </summary>
  public static class BRGEnvironments_Service {
    public static string UCSWatchSRV {
      get {
        return "UCSWatchSRV";
      }
    }
  }
}
