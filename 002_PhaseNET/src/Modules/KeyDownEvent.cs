/*
 * Key press event. When no modifiers are given, the base receives KeyModifiers.NotSet.
 */
namespace Phase.NET.Modules {
	public class KeyDownEvent : KeyEventBase {
		public override EventTypes EventType { get { return EventTypes.KeyDown; } }
		public KeyDownEvent (KeyCodes _keyCode) : base (_keyCode, KeyModifiers.NotSet) { }
		public KeyDownEvent (KeyCodes _keyCode, KeyModifiers _modifiers) : base (_keyCode, _modifiers) { }
	}
}
