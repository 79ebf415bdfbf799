// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input.GamePadButtons): the buttons the callers read; with no pad connected all are released.
namespace Microsoft.Xna.Framework.Input {
	/// <summary>
	/// Fixed at Released, unlike XNA's GamePadButtons, which report the buttons a connected pad
	/// holds.
	/// </summary>
	public struct GamePadButtons {
		public ButtonState A { get { return ButtonState.Released; } }
		public ButtonState B { get { return ButtonState.Released; } }
		public ButtonState X { get { return ButtonState.Released; } }
		public ButtonState Y { get { return ButtonState.Released; } }
		public ButtonState LeftShoulder { get { return ButtonState.Released; } }
		public ButtonState RightShoulder { get { return ButtonState.Released; } }
		public ButtonState LeftStick { get { return ButtonState.Released; } }
		public ButtonState RightStick { get { return ButtonState.Released; } }
		public ButtonState Back { get { return ButtonState.Released; } }
		public ButtonState Start { get { return ButtonState.Released; } }
	}
}
