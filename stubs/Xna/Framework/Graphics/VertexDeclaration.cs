// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.VertexDeclaration): a vertex layout for the device; kept, never used, as nothing is drawn.
using System;

namespace Microsoft.Xna.Framework.Graphics {
	public class VertexDeclaration {
		private GraphicsDevice mGraphicsDevice;
		private VertexElement[] mElements;

		public VertexDeclaration(GraphicsDevice _graphicsDevice, VertexElement[] _elements) {
			if (_graphicsDevice == null) {
				throw new ArgumentNullException("_graphicsDevice");
			}
			if (_elements == null) {
				throw new ArgumentNullException("_elements");
			}
			mGraphicsDevice = _graphicsDevice;
			mElements = (VertexElement[])_elements.Clone();
		}
	}
}
