/*
 * A worker thread waits on one BLEvent, writes a shared int under a BLMutex and then triggers a
 * second, auto-reset event. The test checks that the worker stays blocked until the trigger and
 * that the first event stays set until Reset. Negative timeouts throw range exceptions, and a
 * mutex whose private field is cleared by reflection throws on Lock.
 */
using System;
using System.Threading;
using Phase.NET.Base;
using Xunit;

namespace Game.Tests.PhaseNET {
	public class SyncTests {
		[Fact]
		public void EventWakesAnotherThreadAndResets () {
			var evt = new BLEvent ();
			var done = new BLEvent (true);
			var mutex = new BLMutex ();
			int shared = 0;
			var worker = new Thread (() => {
				evt.WaitForTrigger ();
				mutex.Lock ();
				shared = 1;
				mutex.Unlock ();
				done.Trigger ();
			});
			worker.Start ();
			// The 100 ms pass without a trigger, so the worker is still blocked and done is not
			// set.
			Assert.False (done.WaitForTrigger (TimeSpan.FromMilliseconds (100)));
			evt.Trigger ();
			Assert.True (done.WaitForTrigger (5));
			// TryLock succeeding shows the worker released the mutex before triggering done.
			Assert.True (mutex.TryLock ());
			Assert.Equal (1, shared);
			mutex.Unlock ();
			Assert.True (evt.WaitForTrigger (0));
			evt.Reset ();
			Assert.False (evt.WaitForTrigger (0));
			Assert.True (done.AutoReset);
		}

		[Fact]
		public void BadUseThrowsBLExceptions () {
			Assert.Throws<BLValueOutOfRangeException> (() => new BLEvent ().WaitForTrigger (-1));
			Assert.Throws<BLValueOutOfRangeException> (() => new BLEvent ().WaitForTrigger (TimeSpan.FromSeconds (-1)));
			var mutex = new BLMutex ();
			typeof (BLMutex).GetField ("mMutex", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue (mutex, null);
			Assert.Throws<BLNotInitializedException> (() => mutex.Lock ());
		}
	}
}
