/*
 * Feeds key and mouse events into an EventQueue and checks two things. The queue stamps each key
 * event with the modifiers held at that point, and an event passed with its own modifier keeps it.
 * The second test shows how events compare for equality.
 */
using System.Collections.Generic;
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.PhaseNET {
	public class EventQueueTests {
		[Fact]
		public void TracksModifiersAndHandsEventsOutOnce () {
			var queue = new EventQueue ();
			queue.Add (new KeyDownEvent (KeyCodes.LShift));
			queue.Add (new KeyDownEvent (KeyCodes.A));
			queue.Add (new KeyUpEvent (KeyCodes.LShift));
			queue.Add (new KeyUpEvent (KeyCodes.A));
			queue.Add (new KeyDownEvent (KeyCodes.B, KeyModifiers.Alt));
			queue.Add (new MouseDownEvent (3, 4, KeyCodes.LBtn));

			// The LShift key-down is already stamped with Shift, A is stamped with Shift too, and
			// the A key-up after Shift's release carries None.
			Assert.Equal (KeyModifiers.Shift, queue.GetNext<KeyDownEvent> ().Modifers);
			var a = queue.GetNext<KeyDownEvent> ();
			Assert.Equal (KeyCodes.A, a.KeyCode);
			Assert.Equal (KeyModifiers.Shift, a.Modifers);

			// GetNext removed the first two events. Enumerating yields the other four in order and
			// empties the queue, so a later GetNext returns null.
			var rest = new List<EventBase> (queue);
			Assert.Equal (4, rest.Count);
			Assert.Equal (KeyModifiers.None, ((KeyUpEvent)rest[1]).Modifers);
			Assert.Equal (KeyModifiers.Alt, ((KeyDownEvent)rest[2]).Modifers);
			// Mouse events compare equal here despite different coordinates.
			Assert.Equal (new MouseDownEvent (0, 0, KeyCodes.LBtn), rest[3]);
			Assert.Null (queue.GetNext<EventBase> ());
		}

		[Fact]
		public void KeyEventsCompareByCodeAndModifiers () {
			Assert.Equal (new KeyUpEvent (KeyCodes.Q, KeyModifiers.Ctrl), new KeyUpEvent (KeyCodes.Q, KeyModifiers.Ctrl));
			Assert.NotEqual (new KeyUpEvent (KeyCodes.Q, KeyModifiers.Ctrl), new KeyUpEvent (KeyCodes.Q, KeyModifiers.Alt));
			// For this key code the modifier is left out of the comparison.
			Assert.Equal (new KeyUpEvent (KeyCodes.P2IO_Snapshot), new KeyUpEvent (KeyCodes.P2IO_Snapshot, KeyModifiers.Shift));
			Assert.NotEqual<EventBase> (new KeyUpEvent (KeyCodes.Q), new KeyDownEvent (KeyCodes.Q));
		}
	}
}
