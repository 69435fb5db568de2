namespace lorrevia.com.Bridge.Common {
  /// <summary>
  /// Message texts of an application. A numbered message is looked up first under
  /// "&lt;application&gt;_&lt;number&gt;", then under the number alone, and filled with its
  /// arguments ({0}, {1}...).
  /// </summary>
  public abstract class ResourceBase {
    protected ResourceBase(string inApplicationName) {
      ApplicationName = inApplicationName;
    }

    public string ApplicationName { get; private set; }

    /// <summary>
    /// The text stored under inKey, or null when there is none.
    /// </summary>
    protected abstract string GetText(string inKey);

    public string GetMessage(string inKey) {
      return GetText(inKey) ?? inKey;
    }

    public string GetMessage(int inMessageNo, params string[] inArgs) {
      string text = GetText(ApplicationName + "_" + inMessageNo.ToString()) ?? GetText(inMessageNo.ToString());
      if (text == null) {
        return inMessageNo.ToString() + ":" + string.Join(" ", inArgs);
      }
      return string.Format(text, inArgs);
    }
  }
}
