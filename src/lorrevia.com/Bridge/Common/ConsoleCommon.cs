namespace lorrevia.com.Bridge.Common {
  using System;
  using System.IO;

  public static class ConsoleCommon {
    public static void WriteLine(string inText, ConsoleColor inColor) {
      Console.ForegroundColor = inColor;
      Console.WriteLine(inText);
      Console.ResetColor();
    }

    public static void WriteLine_Error(string inText, ConsoleColor inColor) {
      Console.ForegroundColor = inColor;
      Console.Error.WriteLine(inText);
      Console.ResetColor();
    }

    /// <summary>
    /// Shows the prompt and waits for one of inKeys; returns its index. Other keys are ignored.
    /// With input redirected the answer is read from standard input, whose end throws
    /// EndOfStreamException.
    /// </summary>
    public static int WriteReadKey_Index(string inPrompt, char[] inKeys, bool inIgnoreCase) {
      Console.Write(inPrompt + " ");
      while (true) {
        char key;
        if (Console.IsInputRedirected) {
          int read = Console.In.Read();
          if (read < 0) {
            throw new EndOfStreamException("No answer to: " + inPrompt);
          }
          key = (char)read;
        } else {
          key = Console.ReadKey(true).KeyChar;
        }
        for (int i = 0; i < inKeys.Length; i++) {
          if (key == inKeys[i] || (inIgnoreCase && char.ToUpperInvariant(key) == char.ToUpperInvariant(inKeys[i]))) {
            Console.WriteLine(key);
            return i;
          }
        }
      }
    }
  }
}
