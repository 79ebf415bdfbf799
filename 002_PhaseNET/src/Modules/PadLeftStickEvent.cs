/*
 * Left stick position of one controller, fixed at construction. Position2D is a struct, so the
 * getter returns a copy, and changing its fields leaves the event unchanged.
 */
namespace Phase.NET.Modules {
	public class PadLeftStickEvent : PadEventBase {
		private Position2D<int> mPosition;
		public Position2D<int> Position { get { return this.mPosition; } }
		public override EventTypes EventType { get { return EventTypes.PadLeftStick; } }
		public PadLeftStickEvent (int _controller, Position2D<int> _position) : base (_controller) {
			this.mPosition = _position;
		}
	}
}
