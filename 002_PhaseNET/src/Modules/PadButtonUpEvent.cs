/*
 * Pad button release. Button and CheckBox treat releasing A as activation.
 */
namespace Phase.NET.Modules {
	public class PadButtonUpEvent : PadButtonEventBase {
		public override EventTypes EventType { get { return EventTypes.PadButtonUp; } }
		public PadButtonUpEvent (int _controller, PadButton _button) : base (_controller, _button) { }
	}
}
