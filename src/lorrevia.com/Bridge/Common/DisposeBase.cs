namespace lorrevia.com.Bridge.Common {
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Runs the registered release actions once, last registered first, on Dispose.
  /// </summary>
  public abstract class DisposeBase : IDisposable {
    protected void AddRelease(Action inRelease) {
      m_Releases.Add(inRelease);
    }

    public void Dispose() {
      for (int i = m_Releases.Count - 1; i >= 0; i--) {
        m_Releases[i]();
      }
      m_Releases.Clear();
    }

    private List<Action> m_Releases = new List<Action>();
  }
}
