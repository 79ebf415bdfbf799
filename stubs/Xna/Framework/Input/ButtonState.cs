// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input.ButtonState): a pad button's state, numbered as in XNA.
namespace Microsoft.Xna.Framework.Input {
	public enum ButtonState {
		Released = 0,
		Pressed = 1
	}
}
