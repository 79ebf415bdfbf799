/*
 * Right stick counterpart of PadLeftStickEvent. The position is set once, and because the struct
 * is returned by value, callers cannot alter the stored position.
 */
namespace Phase.NET.Modules {
	public class PadRightStickEvent : PadEventBase {
		private Position2D<int> mPosition;
		public Position2D<int> Position { get { return this.mPosition; } }
		public override EventTypes EventType { get { return EventTypes.PadRightStick; } }
		public PadRightStickEvent (int _controller, Position2D<int> _position) : base (_controller) {
			this.mPosition = _position;
		}
	}
}
