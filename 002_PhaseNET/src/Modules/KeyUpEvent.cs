/*
 * Key release event. Button and CheckBox cast KeyUp events to this class and react on release.
 */
namespace Phase.NET.Modules {
	public class KeyUpEvent : KeyEventBase {
		public override EventTypes EventType { get { return EventTypes.KeyUp; } }
		public KeyUpEvent (KeyCodes _keyCode) : base (_keyCode, KeyModifiers.NotSet) { }
		public KeyUpEvent (KeyCodes _keyCode, KeyModifiers _modifiers) : base (_keyCode, _modifiers) { }
	}
}
