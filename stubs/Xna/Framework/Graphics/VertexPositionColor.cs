// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.VertexPositionColor): a coloured vertex, as the callers fill it (nothing is drawn).
namespace Microsoft.Xna.Framework.Graphics {
	public struct VertexPositionColor {
		public static readonly VertexElement[] VertexElements = new VertexElement[2];

		public Vector3 Position;
		public Color Color;
	}
}
