// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Vector3): three floats, no math (the callers do none).
namespace Microsoft.Xna.Framework {
	public struct Vector3 {
		public float X;
		public float Y;
		public float Z;

		public Vector3(float _x, float _y, float _z) {
			X = _x;
			Y = _y;
			Z = _z;
		}
	}
}
