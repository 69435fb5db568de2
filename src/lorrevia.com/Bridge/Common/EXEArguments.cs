namespace lorrevia.com.Bridge.Common {
  using System;
  using System.Collections.Generic;
  using System.Linq;

  /// <summary>
  /// The process command line as "-switch value" pairs. Every switch the program knows is given
  /// with its default; an unknown switch or one without a value raises
  /// EXEArgumentsErrorException.
  /// </summary>
  public class EXEArguments {
    public EXEArguments(Dictionary<string, string> inArgumentDefaults) {
      m_Values = new Dictionary<string, string>(inArgumentDefaults, StringComparer.OrdinalIgnoreCase);
      string[] arguments = CommandLineArguments;
      for (int i = 0; i < arguments.Length; i += 2) {
        if (!m_Values.ContainsKey(arguments[i])) {
          throw new EXEArgumentsErrorException("Invalid argument " + arguments[i]);
        }
        if (i + 1 >= arguments.Length) {
          throw new EXEArgumentsErrorException("Invalid argument " + arguments[i] + " (No Value)");
        }
        m_Values[arguments[i]] = arguments[i + 1];
      }
    }

    /// <summary>
    /// Switches and their defaults, matched by position.
    /// </summary>
    public EXEArguments(string[] inArgumentNames, string[] inArgumentDefaults)
      : this(inArgumentNames.Select((name, i) => new { name, i }).ToDictionary(x => x.name, x => inArgumentDefaults[x.i])) {
    }

    /// <summary>
    /// The value given for the switch, else its default.
    /// </summary>
    public string this[string inArgumentName] {
      get {
        string value;
        return m_Values.TryGetValue(inArgumentName, out value) ? value : null;
      }
    }

    /// <summary>
    /// The arguments read: the process command line without the program itself.
    /// </summary>
    internal static string[] CommandLineArguments { get; set; } = Environment.GetCommandLineArgs().Skip(1).ToArray();

    private Dictionary<string, string> m_Values;
  }
}
