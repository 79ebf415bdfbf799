// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input.GamePadState): the state of a pad that is not connected.
namespace Microsoft.Xna.Framework.Input {
	public struct GamePadState {
		public bool IsConnected { get { return false; } }
		public GamePadButtons Buttons { get { return new GamePadButtons(); } }
		public GamePadDPad DPad { get { return new GamePadDPad(); } }
		public GamePadTriggers Triggers { get { return new GamePadTriggers(); } }
		public GamePadThumbSticks ThumbSticks { get { return new GamePadThumbSticks(); } }
	}
}
