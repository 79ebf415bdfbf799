// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input.GamePadThumbSticks): the sticks (-1 to 1 per axis); with no pad connected both rest at 0,0.
namespace Microsoft.Xna.Framework.Input {
	public struct GamePadThumbSticks {
		public Vector2 Left { get { return new Vector2(0f, 0f); } }
		public Vector2 Right { get { return new Vector2(0f, 0f); } }
	}
}
