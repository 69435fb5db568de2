/*
 * Reads text line by line from a file opened read-only or from an embedded resource of an
 * assembly. Call Read until it returns false, reading Line after each true, then Dispose to close
 * the stream. ReadToEnd is a one-shot read of a whole file with the same sharing and encoding
 * choices.
 */
namespace lorrevia.com.Bridge.Common {
  using System;
  using System.IO;
  using System.Reflection;
  using System.Text;

  /// <summary>
  /// Reads a file or an embedded resource line by line.
  /// </summary>
  public class TextReader : IDisposable {
    public TextReader(string inFilePath, FileShare inFileShare, Encoding inEncoding) {
      // FileMode.Open throws when the file is missing. The FileShare argument decides which access
      // other processes may keep while this reader is open.
      m_Reader = new StreamReader(new FileStream(inFilePath, FileMode.Open, FileAccess.Read, inFileShare), inEncoding);
    }

    public TextReader(Assembly inAssembly, string inResourceName, Encoding inEncoding) {
      Stream stream = inAssembly.GetManifestResourceStream(inResourceName);
      // GetManifestResourceStream returns null for an unknown name, so that case is turned into
      // FileNotFoundException with the name in the message.
      if (stream == null) {
        throw new FileNotFoundException("Resource Not Found:" + inResourceName);
      }
      m_Reader = new StreamReader(stream, inEncoding);
    }

    /// <summary>
    /// Reads the next line into Line; false at the end.
    /// </summary>
    public bool Read() {
      // ReadLine returns null at the end of the stream, so after the last false Line is null.
      Line = m_Reader.ReadLine();
      return Line != null;
    }

    public string Line { get; private set; }

    public static string ReadToEnd(string inFilePath, FileShare inFileShare, Encoding inEncoding) {
      using (StreamReader reader = new StreamReader(new FileStream(inFilePath, FileMode.Open, FileAccess.Read, inFileShare), inEncoding)) {
        return reader.ReadToEnd();
      }
    }

    public void Dispose() {
      m_Reader.Dispose();
    }

    private StreamReader m_Reader;
  }
}
