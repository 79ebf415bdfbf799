// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Vector4): four floats, no math (the callers do none).
namespace Microsoft.Xna.Framework {
	public struct Vector4 {
		public float X;
		public float Y;
		public float Z;
		public float W;

		public Vector4(float _x, float _y, float _z, float _w) {
			X = _x;
			Y = _y;
			Z = _z;
			W = _w;
		}
	}
}
