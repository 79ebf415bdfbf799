/*
 * Buffers input events in arrival order and tracks which of Shift, Alt, Ctrl and Win are held,
 * using the key-down and key-up events that pass through Add. A key event whose modifiers are
 * NotSet is replaced by a new event of the same kind that carries the tracked modifiers. Reading
 * is destructive: GetNext dequeues one event, and enumerating drains the queue.
 */
using System.Collections;
using System.Collections.Generic;

namespace Phase.NET.Modules {
	public class EventQueue : IEnumerable<EventBase> {
		private Queue<EventBase> mEventQueue;
		private KeyModifiers mModifiers;

		public EventQueue () {
			this.mEventQueue = new Queue<EventBase> ();
			// Clear also resets the tracked modifiers to None, so a new queue and a cleared one
			// start in the same state.
			this.Clear ();
		}

		public void Add (EventBase _event) {
			if(_event is KeyEventBase) {
				if(_event.EventType == EventTypes.KeyDown) {
					var evt = (KeyDownEvent)_event;
					switch(evt.KeyCode) {
						case KeyCodes.LShift:
						// The flag is set before the event is rebuilt, so an LShift press is
						// itself queued with Shift on.
						case KeyCodes.RShift: this.mModifiers |= KeyModifiers.Shift; break;
						case KeyCodes.LMenu:
						case KeyCodes.RMenu: this.mModifiers |= KeyModifiers.Alt; break;
						case KeyCodes.LControl:
						case KeyCodes.RControl: this.mModifiers |= KeyModifiers.Ctrl; break;
						case KeyCodes.LWin:
						case KeyCodes.RWin: this.mModifiers |= KeyModifiers.Win; break;
					}
					if(evt.Modifers == KeyModifiers.NotSet) {
						// Override the modifiers with the tracked ones
						_event = new KeyDownEvent (evt.KeyCode, mModifiers);
					}
				}
				if(_event.EventType == EventTypes.KeyUp) {
					var evt = (KeyUpEvent)_event;
					switch(evt.KeyCode) {
						case KeyCodes.LShift:
						// Left and right keys share one flag. Releasing RShift while LShift is
						// still down therefore clears Shift, and the release event carries no
						// Shift.
						case KeyCodes.RShift: this.mModifiers &= ~KeyModifiers.Shift; break;
						case KeyCodes.LMenu:
						case KeyCodes.RMenu: this.mModifiers &= ~KeyModifiers.Alt; break;
						case KeyCodes.LControl:
						case KeyCodes.RControl: this.mModifiers &= ~KeyModifiers.Ctrl; break;
						case KeyCodes.LWin:
						case KeyCodes.RWin: this.mModifiers &= ~KeyModifiers.Win; break;
					}
					if(evt.Modifers == KeyModifiers.NotSet) {
						// Override the modifiers with the tracked ones
						_event = new KeyUpEvent (evt.KeyCode, mModifiers);
					}
				}
			}
			this.mEventQueue.Enqueue (_event);
		}

		/// <summary>
		/// Dequeues the head even when it is not a T; in that case null is returned and the event
		/// is gone. An empty queue also gives null.
		/// </summary>
		public T GetNext<T> () where T : EventBase {
			if (this.mEventQueue.Count == 0) {
				return null;
			}
			var evt = this.mEventQueue.Dequeue () as T;
			return evt;
		}

		public void Clear () {
			this.mEventQueue.Clear ();
			this.mModifiers = KeyModifiers.None;
		}

		#region IEnumerable implementation
		/// <summary>
		/// Stops at the first null from GetNext, so enumeration removes every event it yields.
		/// </summary>
		IEnumerator<EventBase> IEnumerable<EventBase>.GetEnumerator () {
			EventBase current;
			while ((current = this.GetNext<EventBase>()) != null) {
				yield return current;
			}
		}
		#endregion
		#region IEnumerable implementation
		IEnumerator IEnumerable.GetEnumerator () {
			EventBase current;
			while ((current = this.GetNext<EventBase>()) != null) {
				yield return current;
			}
		}
		#endregion
	}
}
