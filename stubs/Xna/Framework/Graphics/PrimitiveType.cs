// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.PrimitiveType): the primitive kinds the callers draw (nothing is drawn), numbered as in XNA.
namespace Microsoft.Xna.Framework.Graphics {
	public enum PrimitiveType {
		PointList = 1,
		LineList = 2,
		LineStrip = 3,
		TriangleList = 4,
		TriangleStrip = 5,
		TriangleFan = 6
	}
}
