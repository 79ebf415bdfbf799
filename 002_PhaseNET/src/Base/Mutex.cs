/*
 * Wraps an unnamed Mutex that starts unowned. The owning thread may lock it again, but it must
 * call Unlock once for each Lock.
 */
using System.Threading;
namespace Phase.NET.Base {
  public class BLMutex {
    private Mutex mMutex;
    public BLMutex() {
      this.mMutex = new Mutex();
    }
    public void Lock() {
      if(this.mMutex == null) { throw new BLNotInitializedException("Mutex not initialized."); }
      this.mMutex.WaitOne();
    }
    public bool TryLock() {
      if(this.mMutex == null) { throw new BLNotInitializedException("Mutex not initialized."); }
      // A zero timeout returns at once: true if the lock was taken, false if another thread holds
      // it.
      return this.mMutex.WaitOne(0, false);
    }
    public void Unlock() {
      if(this.mMutex == null) { throw new BLNotInitializedException("Mutex not initialized."); }
      this.mMutex.ReleaseMutex();
    }
  }
}
