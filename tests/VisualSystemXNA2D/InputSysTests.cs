/*
 * Sets keys directly through the Keyboard class and runs engine steps, checking what InputSys
 * queues. A KeyDown comes when a key is first held, nothing while it stays held, and a KeyUp when
 * it is released. Events are compared as event type plus key number.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Phase.NET.Modules;
using TELNEREX.Core;
using Xunit;

namespace Game.Tests.VisualSystemXNA2D {
	public class InputSysTests {
		// one engine step as MainApp runs it: UpdateState, then FillEventQueue; the key events it queued
		static List<string> Step (InputSys _input, EventQueue _queue) {
			_input.UpdateState ();
			_input.FillEventQueue (_queue);
			var events = new List<string> ();
			// The EventQueue tests show that enumeration empties the queue, so each step sees only
			// the events of that step.
			foreach (EventBase evt in _queue) {
				events.Add (Key (evt.EventType, ((KeyEventBase)evt).KeyCode));
			}
			return events;
		}

		// by number: KeyCodes names some keys twice (LControl, ControlL)
		static string Key (EventTypes _type, KeyCodes _key) {
			return _type + " " + (int)_key;
		}

		[Fact]
		public void HeldAndReleasedKeysBecomeOneKeyDownAndOneKeyUp () {
			var input = new InputSys ();
			var queue = new EventQueue ();
			try {
				// Both keys are set before the first step, so that one step reports both
				// key-downs, A first.
				Keyboard.SetKey (Keys.A, true);
				Keyboard.SetKey (Keys.LeftControl, true);
				Assert.Equal (new[] { Key (EventTypes.KeyDown, KeyCodes.A), Key (EventTypes.KeyDown, KeyCodes.LControl) }, Step (input, queue));
				Assert.Empty (Step (input, queue));
				Keyboard.SetKey (Keys.A, false);
				Assert.Equal (new[] { Key (EventTypes.KeyUp, KeyCodes.A) }, Step (input, queue));
				Keyboard.SetKey (Keys.LeftControl, false);
				Assert.Equal (new[] { Key (EventTypes.KeyUp, KeyCodes.LControl) }, Step (input, queue));
			} finally {
				// Releasing in finally leaves no key held for later tests when an assertion fails.
				Keyboard.SetKey (Keys.A, false);
				Keyboard.SetKey (Keys.LeftControl, false);
			}
		}
	}
}
