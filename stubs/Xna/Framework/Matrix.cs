// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Matrix): a row-major 4x4 matrix; only Identity is offered, as the callers set the fields themselves.
namespace Microsoft.Xna.Framework {
	public struct Matrix {
		public float M11, M12, M13, M14;
		public float M21, M22, M23, M24;
		public float M31, M32, M33, M34;
		public float M41, M42, M43, M44;

		public static Matrix Identity {
			get {
				Matrix identity = new Matrix();
				identity.M11 = 1f;
				identity.M22 = 1f;
				identity.M33 = 1f;
				identity.M44 = 1f;
				return identity;
			}
		}
	}
}
