namespace lorrevia.com.Bridge.Common {
  using System.Collections.Generic;
  using System.IO;
  using System.Linq;
  using System.Text;

  /// <summary>
  /// A settings file of "key=value" lines; ';' starts a comment line and a key may repeat to hold a
  /// list. A missing file reads as empty and is created by Save.
  /// </summary>
  public class INIFile {
    private const char c_Comment = ';';

    /// <param name="inMustExist">true: a missing file throws FileNotFoundException</param>
    /// <param name="inIgnoreCase">true: keys match whatever their case</param>
    public INIFile(string inFolderPath, string inFileName, bool inMustExist, bool inIgnoreCase) {
      FilePath = Path.Combine(inFolderPath, inFileName);
      m_Items = new Dictionary<string, INIFileItem>(inIgnoreCase ? System.StringComparer.OrdinalIgnoreCase : System.StringComparer.Ordinal);
      if (!File.Exists(FilePath)) {
        if (inMustExist) {
          throw new FileNotFoundException("INI File Not Found:" + FilePath);
        }
        return;
      }
      foreach (string rawLine in File.ReadAllLines(FilePath, Encoding.UTF8)) {
        string line = rawLine.Trim();
        int equal = line.IndexOf('=');
        if (line.Length == 0 || line[0] == c_Comment || equal <= 0) {
          m_Lines.Add(rawLine);
          continue;
        }
        string key = line.Substring(0, equal).Trim();
        INIFileItem item = this[key];
        if (item.Params.Length == 0) {
          m_Lines.Add(key);
        }
        item.Params = item.Params.Concat(new[] { line.Substring(equal + 1).Trim() }).ToArray();
      }
    }

    public string FilePath { get; private set; }

    /// <summary>
    /// The item of a key; a key not in the file gives an item with no values.
    /// </summary>
    public INIFileItem this[string inKey] {
      get {
        INIFileItem item;
        if (!m_Items.TryGetValue(inKey, out item)) {
          item = new INIFileItem();
          m_Items.Add(inKey, item);
        }
        return item;
      }
    }

    /// <summary>
    /// Writes the file back: comments where they were, each key where it first stood with all
    /// its values, new keys at the end. Saves of one system's files do not overlap.
    /// </summary>
    public void Save(string inSystemCD) {
      List<string> lines = new List<string>();
      HashSet<string> written = new HashSet<string>();
      foreach (string line in m_Lines.Concat(m_Items.Keys.ToList())) {
        INIFileItem item;
        if (!m_Items.TryGetValue(line, out item)) {
          lines.Add(line);
        } else if (written.Add(line)) {
          lines.AddRange(item.Params.Select(value => line + "=" + value));
        }
      }
      using (new WaitMutex(typeof(INIFile).FullName + "." + inSystemCD)) {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
        File.WriteAllLines(FilePath, lines, new UTF8Encoding(false));
      }
    }

    private List<string> m_Lines = new List<string>();
    private Dictionary<string, INIFileItem> m_Items;
  }
}
