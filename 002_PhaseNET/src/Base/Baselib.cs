using System;
namespace Phase.NET.Base {
  /// <summary>
  /// Time_InitStandard must run before Process or Time_GetUnfiltered, which throw
  /// BLNotInitializedException otherwise.
  /// </summary>
  public static class Baselib {
    private static TimeSys mMasterTimersys;
    private static readonly Random mZufall = new Random();
    public static TimeSys MasterTimersys {
      get {
        return mMasterTimersys;
      }
    }
    public static Timer MasterTimer {
      get {
        return Timer.MasterTimer;
      }
    }
    /// <summary>
    /// One Random instance shared by every caller; System.Random is not thread-safe, so concurrent
    /// callers need outside locking.
    /// </summary>
    public static Random Zufall {
      get {
        return mZufall;
      }
    }
    // creates the master TimeSys; it creates the master Timer if there is none
    public static void Time_InitStandard() {
      // Calling this again replaces the TimeSys but keeps any existing master Timer.
      mMasterTimersys = new TimeSys();
    }
    public static void Time_RemoveStandard() {
      // The master Timer is released and cleared so that a later Time_InitStandard creates a fresh
      // one.
      if(Timer.MasterTimer != null) {
        Timer.MasterTimer.Release();
        Timer.MasterTimer = null;
      }
      mMasterTimersys = null;
    }
    // seconds since Time_InitStandard, not affected by stopping the master Timer
    public static double Time_GetUnfiltered() {
      if(mMasterTimersys == null) { throw new BLNotInitializedException("Time system not initialized."); }
      return mMasterTimersys.GetTime();
    }
    // advances the master Timer by the time passed since the last call
    public static void Process() {
      if(mMasterTimersys == null) { throw new BLNotInitializedException("Time system not initialized."); }
      mMasterTimersys.Process();
    }
    public static void Log_InitStandardLogfile(string _filename) {
      BLLog.DefaultLogsys.Open(_filename, false);
    }
    public static void Log_CloseStandardLogfile() {
      BLLog.DefaultLogsys.Close();
    }
  }
}
