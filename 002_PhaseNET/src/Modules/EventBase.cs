/*
 * Defines input event records for mouse, keyboard and game pad, all rooted in EventBase; each
 * concrete class supplies its own EventType tag. Equality works as a chain: EventBase.Equals
 * matches only the tag, and each override first calls its base and then compares its own fields.
 * Two events are therefore equal only when every level agrees. Fields that no override compares,
 * such as mouse coordinates and the wheel value, never affect equality.
 */
using System;

namespace Phase.NET.Modules {
	public abstract class EventBase {
		public abstract EventTypes EventType { get; }

		/// <summary>
		/// A null argument or one that is not an EventBase gives false. Every override below starts
		/// here, so events of different kinds never match.
		/// </summary>
		public override bool Equals (object obj) {
			var other = obj as EventBase;
			if (other == null) {
				return false;
			}
			return this.EventType == other.EventType;
		}
	}

	/// <summary>
	/// Holds the pointer position. Nothing in this chain overrides Equals for it, so X and Y never
	/// take part in a comparison.
	/// </summary>
	public abstract class MouseEventBase : EventBase {
		private int mX;
		private int mY;

		public int X { get { return this.mX; } }

		public int Y { get { return this.mY; } }

		public MouseEventBase (int _x, int _y) {
			this.mX = _x;
			this.mY = _y;
		}
	}

	/// <summary>
	/// Inherits type-only equality, so moves at (1,2) and (300,40) are equal.
	/// </summary>
	public class MouseMoveEvent : MouseEventBase {
		public override EventTypes EventType { get { return EventTypes.MouseMove; } }

		public MouseMoveEvent (int _x, int _y) : base (_x, _y) { }
	}

	public class MouseWheelEvent : MouseEventBase {
		private int z;
		/// <summary>
		/// Z is the only field here that can change after construction, and Equals does not compare
		/// it.
		/// </summary>
		public int Z { get { return this.z; } set { this.z = value; } }
		public override EventTypes EventType { get { return EventTypes.MouseWheel; } }
		public MouseWheelEvent (int _xpos, int _ypos, int _z) : base (_xpos, _ypos) {
			this.z = _z;
		}
	}

	public class MouseDownEvent : MouseEventBase {
		private KeyCodes mMouseButton;
		public KeyCodes MouseButton { get { return this.mMouseButton; } }
		public override EventTypes EventType { get { return EventTypes.MouseDown; } }

		public MouseDownEvent (int _x, int _y, KeyCodes _button) : base (_x, _y) {
			this.mMouseButton = _button;
		}

		/// <summary>
		/// After the type check only the button decides; the position is ignored.
		/// </summary>
		public override bool Equals (object obj) {
			if (!base.Equals (obj)) {
				return false;
			}
			var other = obj as MouseDownEvent;
			if (other == null) {
				return false;
			}
			return this.MouseButton == other.MouseButton;
		}
	}

	public class MouseUpEvent : MouseEventBase {
		private KeyCodes mMouseButton;
		public KeyCodes MouseButton { get { return this.mMouseButton; } }
		public override EventTypes EventType { get { return EventTypes.MouseUp; } }

		public MouseUpEvent (int _x, int _y, KeyCodes _button) : base (_x, _y) {
			this.mMouseButton = _button;
		}

		/// <summary>
		/// Same chain as MouseDownEvent.Equals: type first, then button.
		/// </summary>
		public override bool Equals (object obj) {
			if (!base.Equals (obj)) {
				return false;
			}
			var other = obj as MouseUpEvent;
			if (other == null) {
				return false;
			}
			return this.MouseButton == other.MouseButton;
		}
	}

	public class MouseDoubleClickEvent : MouseEventBase {
		private KeyCodes mMouseButton;
		public KeyCodes MouseButton { get { return this.mMouseButton; } }
		public override EventTypes EventType { get { return EventTypes.MouseDoubleClick; } }

		public MouseDoubleClickEvent (int _x, int _y, KeyCodes _button) : base (_x, _y) {
			this.mMouseButton = _button;
		}

		/// <summary>
		/// Same chain as MouseDownEvent.Equals: type first, then button.
		/// </summary>
		public override bool Equals (object obj) {
			if (!base.Equals (obj)) {
				return false;
			}
			var other = obj as MouseDoubleClickEvent;
			if (other == null) {
				return false;
			}
			return this.MouseButton == other.MouseButton;
		}
	}

	/// <summary>
	/// Carries a key code plus modifier flags. KeyModifiers.NotSet on either side means the
	/// modifiers are unknown, and Equals then leaves them out.
	/// </summary>
	public abstract class KeyEventBase : EventBase {
		/// <summary>
		/// These masks split the modifier bits into three groups that Equals compares separately:
		/// bits in the both-sides mask, bits in the one-side mask, and all remaining bits.
		/// </summary>
		private const int BothSidesModifierMask = (int)KeyModifiers.BothMask;
		private const int OneSideModifierMask = (int)KeyModifiers.LRMask;
		private KeyCodes mKeyCode;
		private KeyModifiers mModifiers;
		public KeyCodes KeyCode { get { return this.mKeyCode; } }
		public KeyModifiers Modifers { get { return this.mModifiers; } }
		public KeyEventBase (KeyCodes _keyCode, KeyModifiers _modifiers) {
			this.mKeyCode = _keyCode;
			this.mModifiers = _modifiers;
		}

		public override bool Equals (object obj) {
			if (!base.Equals (obj)) {
				return false;
			}
			var other = obj as KeyEventBase;
			if (other == null) {
				return false;
			}
			// Stays true when either side is NotSet, so only the key code decides.
			var checkModifiers = true;
			// With both modifiers known, the three checks compare the bits outside both masks,
			// then the both-sides bits, then the one-side bits. Checked case by case, they pass
			// exactly when the two values are equal bit for bit, because any differing bit falls
			// into a group whose guard then holds.
			if (this.Modifers != KeyModifiers.NotSet && other.Modifers != KeyModifiers.NotSet) {
				// Check if either has any modifiers
				if ((int)this.Modifers != 0 || (int)other.Modifers != 0) {
					checkModifiers = ((int)this.Modifers & ~(BothSidesModifierMask | OneSideModifierMask)) == ((int)other.Modifers & ~(BothSidesModifierMask | OneSideModifierMask));
				}
				// Check if modifiers of either side (Shift, Ctrl, Alt, Win) are set
				if ((((int)this.Modifers | (int)other.Modifers) & BothSidesModifierMask) > 0) {
					checkModifiers &= ((int)this.Modifers & BothSidesModifierMask) == ((int)other.Modifers & BothSidesModifierMask);
				}
				// Check if modifiers of one side (LShift, RShift, ...) are set
				if ((((int)this.Modifers | (int)other.Modifers) & OneSideModifierMask) > 0) {
					checkModifiers &= ((int)this.Modifers & OneSideModifierMask) == ((int)other.Modifers & OneSideModifierMask);
				}
			}
			// The key code must match in every case; for subclasses the type check has already run
			// in EventBase.
			if (this.KeyCode == other.KeyCode) {
				return checkModifiers;
			}
			return false;
		}
	}

	public class KeyASCIIEvent : KeyEventBase {
		private char mKey;
		public char Key { get { return this.mKey; } }
		public override EventTypes EventType { get { return EventTypes.KeyASCII; } }
		public KeyASCIIEvent (KeyCodes _keyCode, KeyModifiers _modifiers, char _key) : base (_keyCode, _modifiers) {
			this.mKey = _key;
		}

		/// <summary>
		/// Adds the character to the comparison, after type, key code and modifiers.
		/// </summary>
		public override bool Equals (object obj) {
			if (!base.Equals (obj)) {
				return false;
			}
			var other = obj as KeyASCIIEvent;
			if (other == null) {
				return false;
			}
			return this.Key == other.Key;
		}
	}

	/// <summary>
	/// Adds a controller index, so events from different controllers never match.
	/// </summary>
	public abstract class PadEventBase : EventBase {
		private int mController;
		public int Controller { get { return this.mController; } }

		public PadEventBase (int _controller) {
			this.mController = _controller;
		}

		public override bool Equals (object obj) {
			if (!base.Equals (obj)) {
				return false;
			}
			var other = obj as PadEventBase;
			if (other == null) {
				return false;
			}
			return this.Controller == other.Controller;
		}
	}

	public class PadConnectedEvent : PadEventBase {
		public override EventTypes EventType { get { return EventTypes.PadConnected; } }
		public PadConnectedEvent (int _controller) : base (_controller) { }
	}

	public class PadDisconnectedEvent : PadEventBase {
		public override EventTypes EventType { get { return EventTypes.PadDisconnected; } }
		public PadDisconnectedEvent (int _controller) : base (_controller) { }
	}

	/// <summary>
	/// Compares the button after type and controller.
	/// </summary>
	public abstract class PadButtonEventBase : PadEventBase {
		private PadButton mButton;
		public PadButton Button { get { return this.mButton; } }

		public PadButtonEventBase (int _controller, PadButton _button) : base (_controller) {
			this.mButton = _button;
		}

		public override bool Equals (object obj) {
			if (!base.Equals (obj)) {
				return false;
			}
			var other = obj as PadButtonEventBase;
			if (other == null) {
				return false;
			}
			return this.Button == other.Button;
		}
	}

	/// <summary>
	/// Derives straight from PadEventBase, so Equals compares type, controller and direction.
	/// </summary>
	public class PadDirectionChangedEvent : PadEventBase {
		private PadDirection mDirection;
		public PadDirection Direction { get { return this.mDirection; } }
		public override EventTypes EventType { get { return EventTypes.PadDirectionChanged; } }

		public PadDirectionChangedEvent (int _controller, PadDirection _direction) : base (_controller) {
			this.mDirection = _direction;
		}

		public override bool Equals (object obj) {
			if (!base.Equals (obj)) {
				return false;
			}
			var other = obj as PadDirectionChangedEvent;
			if (other == null) {
				return false;
			}
			return this.Direction == other.Direction;
		}
	}

	public abstract class PadTriggerEventBase : PadEventBase {
		private int mPosition;
		public int Position { get { return this.mPosition; } }

		public PadTriggerEventBase (int _controller, int _position) : base (_controller) {
			this.mPosition = _position;
		}

		public override bool Equals (object obj) {
			if (!base.Equals (obj)) {
				return false;
			}
			var other = obj as PadTriggerEventBase;
			if (other == null) {
				return false;
			}
			// Positions are not compared exactly: both at most 5, or both above 5, count as equal.
			// For example 0 and 5 match, 6 and 200 match, but 5 and 6 do not.
			if (this.Position > 5 && other.Position > 5) {
				return true;
			}
			if (this.Position <= 5 && other.Position <= 5) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Left and right trigger events differ only in EventType, so a left event never equals a right
	/// one.
	/// </summary>
	public class PadLeftTriggerEvent : PadTriggerEventBase {
		public override EventTypes EventType { get { return EventTypes.PadLeftTriggerChanged; } }
		public PadLeftTriggerEvent (int _controller, int _position) : base (_controller, _position) { }
	}

	public class PadRightTriggerEvent : PadTriggerEventBase {
		public override EventTypes EventType { get { return EventTypes.PadRightTriggerChanged; } }
		public PadRightTriggerEvent (int _controller, int _position) : base (_controller, _position) { }
	}
}
