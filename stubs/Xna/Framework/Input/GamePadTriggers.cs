// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Input.GamePadTriggers): the triggers (0 to 1); with no pad connected both are 0.
namespace Microsoft.Xna.Framework.Input {
	public struct GamePadTriggers {
		public float Left { get { return 0f; } }
		public float Right { get { return 0f; } }
	}
}
