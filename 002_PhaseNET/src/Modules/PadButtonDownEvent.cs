/*
 * Pad button press for one controller. Button and CheckBox act on the release instead.
 */
namespace Phase.NET.Modules {
	public class PadButtonDownEvent : PadButtonEventBase {
		public override EventTypes EventType { get { return EventTypes.PadButtonDown; } }
		public PadButtonDownEvent (int _controller, PadButton _button) : base (_controller, _button) { }
	}
}
