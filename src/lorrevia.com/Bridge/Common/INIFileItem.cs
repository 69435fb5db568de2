namespace lorrevia.com.Bridge.Common {
  /// <summary>
  /// The values of one INI key.
  /// </summary>
  public class INIFileItem {
    /// <summary>
    /// All values of the key in file order; empty when the key is absent.
    /// </summary>
    public string[] Params { get; set; } = new string[0];

    public string GetStringSingleValue(string inDefault) {
      return Params.Length == 0 ? inDefault : Params[0];
    }

    /// <summary>
    /// The value as a whole number; inDefault when absent or not a number.
    /// </summary>
    public int GetIntSingleValue(int inDefault) {
      int value;
      return Params.Length != 0 && int.TryParse(Params[0], out value) ? value : inDefault;
    }

    public void SetIntSingleValue(int inValue) {
      Params = new[] { inValue.ToString() };
    }
  }
}
