namespace lorrevia.com.Bridge.Common {
  using System;
  using System.ServiceProcess;

  /// <summary>
  /// State of a Windows service; a service that cannot be found (or a system without Windows
  /// services) reads as notfound.
  /// </summary>
  public class NTService {
    public enum NTServiceStatus {
      notfound,
      stopped,
      start_pending,
      stop_pending,
      running,
      continue_pending,
      pause_pending,
      paused,
    }

    private NTService(string inServiceName) {
      ServiceName = inServiceName;
    }

    public static NTService GetNTService(string inServiceName) {
      return new NTService(inServiceName);
    }

    public string ServiceName { get; private set; }

    public NTServiceStatus Status {
      get {
        try {
          using (ServiceController controller = new ServiceController(ServiceName)) {
            return (NTServiceStatus)controller.Status;
          }
        } catch (Exception) {
          return NTServiceStatus.notfound;
        }
      }
    }
  }
}
