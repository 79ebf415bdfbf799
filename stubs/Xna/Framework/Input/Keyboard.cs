// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input.Keyboard): reports the keys held in the game's window, which the window tells it with SetKey.
using System;

namespace Microsoft.Xna.Framework.Input {
	public static class Keyboard {
		private const int KeyCount = 256;

		private static readonly object mLock = new object();
		private static readonly bool[] mDown = new bool[KeyCount];

		/// <summary>A snapshot of the keys held now.</summary>
		public static KeyboardState GetState() {
			lock (mLock) {
				return new KeyboardState((bool[])mDown.Clone());
			}
		}

		/// <summary>Not in XNA: the game's window calls this on each key down (_down true) and key up (_down false).</summary>
		public static void SetKey(Keys _key, bool _down) {
			int index = (int)_key;
			if (index < 0 || index >= KeyCount) {
				throw new ArgumentOutOfRangeException("_key", "Keys are Windows virtual-key numbers from 0 to 255.");
			}
			lock (mLock) {
				mDown[index] = _down;
			}
		}
	}
}
