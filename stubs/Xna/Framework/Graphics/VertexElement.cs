// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.VertexElement): one entry of a vertex layout; holds nothing, as nothing is drawn.
namespace Microsoft.Xna.Framework.Graphics {
	public struct VertexElement {
	}
}
