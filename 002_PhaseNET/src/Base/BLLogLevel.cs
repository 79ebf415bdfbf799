/*
 * Severities in ascending order; BLLog skips messages below its Level.
 */
namespace Phase.NET.Base {
  public enum BLLogLevel {
    Debug = 0,
    Info,
    Warning,
    Error,
    Critical
  }
}
