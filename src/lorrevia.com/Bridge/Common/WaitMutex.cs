namespace lorrevia.com.Bridge.Common {
  using System;
  using System.Threading;

  /// <summary>
  /// Holds a machine-wide named mutex from construction to Dispose, waiting for it if another
  /// process holds it.
  /// </summary>
  public class WaitMutex : IDisposable {
    public WaitMutex(string inName) {
      m_Mutex = new Mutex(false, inName.Replace('\\', '_'));
      try {
        m_Mutex.WaitOne();
      } catch (AbandonedMutexException) {
        // The holder ended without releasing it: the mutex is ours now.
      }
    }

    public void Dispose() {
      if (m_Mutex != null) {
        m_Mutex.ReleaseMutex();
        m_Mutex.Close();
        m_Mutex = null;
      }
    }

    private Mutex m_Mutex;
  }
}
