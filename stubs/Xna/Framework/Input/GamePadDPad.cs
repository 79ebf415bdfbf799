// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input.GamePadDPad): the directional pad; with no pad connected all directions are released.
namespace Microsoft.Xna.Framework.Input {
	public struct GamePadDPad {
		public ButtonState Up { get { return ButtonState.Released; } }
		public ButtonState Down { get { return ButtonState.Released; } }
		public ButtonState Left { get { return ButtonState.Released; } }
		public ButtonState Right { get { return ButtonState.Released; } }
	}
}
