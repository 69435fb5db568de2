namespace lorrevia.com.Bridge.Common {
  using System;
  using System.IO;
  using System.Text;

  /// <summary>
  /// Writes a file line by line; FileMode.Create replaces it, FileMode.Append extends it.
  /// </summary>
  public class TextWriter : IDisposable {
    public TextWriter(string inFilePath, FileShare inFileShare, FileMode inFileMode, Encoding inEncoding) {
      m_Writer = new StreamWriter(new FileStream(inFilePath, inFileMode, FileAccess.Write, inFileShare), inEncoding);
    }

    public void Write(string inLine) {
      m_Writer.WriteLine(inLine);
    }

    public void Dispose() {
      m_Writer.Dispose();
    }

    private StreamWriter m_Writer;
  }
}
