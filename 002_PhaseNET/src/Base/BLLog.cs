/*
 * Leveled logger that writes timestamped lines to an optional file and passes each message to
 * subscribed hooks. A static default instance backs the static Plain, Debug, Info, Warning, Error
 * and Critical shortcuts. Open swaps in a new writer and Close drops it, both under the lock.
 * Write filters by Level unless the message is plain, writes under the lock, and then raises
 * LogHookEvent. With no file open, messages still reach the hooks.
 */
using System;
using System.IO;
namespace Phase.NET.Base {
  public class BLLog {
    /// <summary>
    /// Built with no file; Baselib.Log_InitStandardLogfile opens one for it later. Every static
    /// shortcut writes through this instance.
    /// </summary>
    private static readonly BLLog mDefaultLogsys = new BLLog(BLLogOptions.None, null, false);
    /// <summary>
    /// Guards mWriter across Open, Close and Write. Hooks are called after the lock is released.
    /// </summary>
    private readonly object mLock = new object();
    private StreamWriter mWriter;
    /// <summary>
    /// Debug is the lowest level, so by default nothing is filtered out.
    /// </summary>
    private BLLogLevel mLevel = BLLogLevel.Debug;
    public event LogHook LogHookEvent;
    public static BLLog DefaultLogsys {
      get {
        return mDefaultLogsys;
      }
    }
    public BLLogLevel Level {
      get {
        return this.mLevel;
      }
      set {
        this.mLevel = value;
      }
    }
    public BLLog(BLLogOptions _options, string _filename, bool _append) {
      // Only the WriteToFile flag opens the file. Otherwise nothing goes to disk until Open is
      // called.
      if((_options & BLLogOptions.WriteToFile) != 0) {
        this.Open(_filename, _append);
      }
    }
    internal void Open(string _filename, bool _append) {
      lock(this.mLock) {
        // Closing the old writer first lets Open be called again to switch files without leaving
        // the previous stream open.
        this.CloseWriter();
        // Create truncates an existing file and Append continues it. ReadWrite sharing lets other
        // readers open the log while it is being written.
        FileStream iStream = new FileStream(_filename, _append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
        this.mWriter = new StreamWriter(iStream);
        // Each line is flushed as it is written, so the file is current without an explicit Flush.
        this.mWriter.AutoFlush = true;
      }
    }
    public void Close() {
      lock(this.mLock) {
        this.CloseWriter();
      }
    }
    private void CloseWriter() {
      if(this.mWriter != null) {
        this.mWriter.Close();
        this.mWriter = null;
      }
    }
    private void Write(BLLogLevel _lvl, string _text, bool _plain) {
      // Example: with Level set to Warning, LogInfo gives Info < Warning and returns here, so
      // hooks don't see it either. Plain messages skip this check.
      if(!_plain && _lvl < this.mLevel) {
        return;
      }
      lock(this.mLock) {
        if(this.mWriter != null) {
          string iTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
          // A normal line carries a millisecond timestamp and a tag such as "[Error]". A plain
          // line has the timestamp and text only.
          this.mWriter.WriteLine(_plain ? iTime + " " + _text : iTime + " [" + _lvl + "] " + _text);
        }
      }
      // The delegate is copied to a local first, so an unsubscribe between the null check and the
      // call cannot leave it null.
      LogHook iHook = this.LogHookEvent;
      if(iHook != null) {
        iHook(_lvl, _text);
      }
    }
    public void LogDebug(string _text) {
      this.Write(BLLogLevel.Debug, _text, false);
    }
    public void LogInfo(string _text) {
      this.Write(BLLogLevel.Info, _text, false);
    }
    public void LogWarning(string _text) {
      this.Write(BLLogLevel.Warning, _text, false);
    }
    public void LogError(string _text) {
      this.Write(BLLogLevel.Error, _text, false);
    }
    private static string Format(string _fmt, object[] _args) {
      // Without arguments the text is returned unchanged, so literal braces in a message don't
      // make string.Format throw.
      if(_args == null || _args.Length == 0) {
        return _fmt;
      }
      return string.Format(_fmt, _args);
    }
    // Plain: written whatever the level, without level tag; hooks get it as Info
    public static void Plain(string _fmt, params object[] _args) {
      mDefaultLogsys.Write(BLLogLevel.Info, Format(_fmt, _args), true);
    }
    public static void Debug(string _fmt, params object[] _args) {
      mDefaultLogsys.Write(BLLogLevel.Debug, Format(_fmt, _args), false);
    }
    public static void Info(string _fmt, params object[] _args) {
      mDefaultLogsys.Write(BLLogLevel.Info, Format(_fmt, _args), false);
    }
    public static void Warning(string _fmt, params object[] _args) {
      mDefaultLogsys.Write(BLLogLevel.Warning, Format(_fmt, _args), false);
    }
    public static void Error(string _fmt, params object[] _args) {
      mDefaultLogsys.Write(BLLogLevel.Error, Format(_fmt, _args), false);
    }
    public static void Critical(string _fmt, params object[] _args) {
      mDefaultLogsys.Write(BLLogLevel.Critical, Format(_fmt, _args), false);
    }
  }
}
