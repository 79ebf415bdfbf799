/*
 * Wraps a .NET wait handle as a signal that threads raise with Trigger and block on with
 * WaitForTrigger. The constructor picks an auto-reset handle, which lets one waiter through and
 * then clears itself, or a manual-reset handle, which stays set until Reset. When Set or Reset
 * reports failure, the call throws instead of returning false.
 */
using System;
using System.Threading;
namespace Phase.NET.Base {
  public class BLEvent {
    private EventWaitHandle mEvent;
		public bool AutoReset {
			get {
				return this.mEvent is AutoResetEvent;
			}
		}
    /// <summary>
    /// The shorter constructors fill in the missing arguments with false, so the default is a
    /// manual-reset event that starts unsignaled.
    /// </summary>
    public BLEvent(bool _autoReset, bool _initialState) {
      if(_autoReset) {
        this.mEvent = new AutoResetEvent(_initialState);
      } else {
        this.mEvent = new ManualResetEvent(_initialState);
      }
    }
    public BLEvent(bool _autoReset)
      : this(_autoReset, false) { }
    public BLEvent() : this(false, false) { }
    ~BLEvent() {
      this.mEvent.Close();
    }
    public void Trigger() {
      if(!this.mEvent.Set()) {
        throw new BLOperationFailedException();
      }
    }
    public void Reset() {
      if(!this.mEvent.Reset()) {
        throw new BLOperationFailedException();
      }
    }
    public bool WaitForTrigger() {
      return this.mEvent.WaitOne();
    }
    /// <summary>
    /// Seconds become milliseconds, so 2 waits up to 2000 ms and 0 only tests the current state.
    /// Returns false on timeout.
    /// </summary>
    public bool WaitForTrigger(int _seconds) {
      if(_seconds < 0) {
        throw new BLValueOutOfRangeException("Number of seconds needs to be positive");
      }
      return this.mEvent.WaitOne(_seconds * 1000, false);
    }
    public bool WaitForTrigger(TimeSpan _timespan) {
      if(_timespan < TimeSpan.Zero) {
        throw new BLValueOutOfRangeException("TimeSpan needs to be positive");
      }
      return this.mEvent.WaitOne(_timespan, false);
    }
  }
}
