// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.VertexPositionColorTexture): a coloured, textured vertex, as the callers fill it (nothing is drawn).
namespace Microsoft.Xna.Framework.Graphics {
	public struct VertexPositionColorTexture {
		public static readonly VertexElement[] VertexElements = new VertexElement[3];

		public Vector3 Position;
		public Color Color;
		public Vector2 TextureCoordinate;
	}
}
