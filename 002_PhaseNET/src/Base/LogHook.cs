/*
 * Receives each message's level and untimestamped text from BLLog.LogHookEvent.
 */
namespace Phase.NET.Base {
  public delegate void LogHook(BLLogLevel _lvl, string _log);
}
