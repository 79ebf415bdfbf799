// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Vector2): two floats, no math (the callers do none).
namespace Microsoft.Xna.Framework {
	public struct Vector2 {
		public float X;
		public float Y;

		public Vector2(float _x, float _y) {
			X = _x;
			Y = _y;
		}
	}
}
