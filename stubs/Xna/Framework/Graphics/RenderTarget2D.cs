// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.RenderTarget2D): a drawing surface of a given size; nothing is drawn on it, GetTexture hands out its (blank) texture.
using System;

namespace Microsoft.Xna.Framework.Graphics {
	public class RenderTarget2D {
		private GraphicsDevice mGraphicsDevice;
		private SurfaceFormat mFormat;
		private RenderTargetUsage mUsage;
		private Texture2D mTexture;

		public RenderTarget2D(GraphicsDevice _graphicsDevice, int _width, int _height, int _numberLevels, SurfaceFormat _format, RenderTargetUsage _usage) {
			if (_graphicsDevice == null) {
				throw new ArgumentNullException("_graphicsDevice");
			}
			mGraphicsDevice = _graphicsDevice;
			mFormat = _format;
			mUsage = _usage;
			mTexture = new Texture2D(_width, _height);
		}

		public Texture2D GetTexture() {
			return mTexture;
		}
	}
}
