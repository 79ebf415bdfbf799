// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input.KeyboardState): a snapshot of the keys held, taken by Keyboard.GetState.
namespace Microsoft.Xna.Framework.Input {
	public struct KeyboardState {
		private bool[] mDown;

		internal KeyboardState(bool[] _down) {
			mDown = _down;
		}

		public bool IsKeyDown(Keys _key) {
			int index = (int)_key;
			return mDown != null && index >= 0 && index < mDown.Length && mDown[index];
		}

		public bool IsKeyUp(Keys _key) {
			return !IsKeyDown(_key);
		}
	}
}
