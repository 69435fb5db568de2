/*
 * The outcome of checking a path: acceptable, empty or invalid.
 */
namespace lorrevia.com.Bridge.Common {
  public enum CheckPathResultCode {
    OK,
    Empty,
    Invalid,
  }
}
