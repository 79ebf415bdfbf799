// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.Viewport): the pixel area drawing goes to (nothing is drawn).
namespace Microsoft.Xna.Framework.Graphics {
	public struct Viewport {
		private int mX;
		private int mY;
		private int mWidth;
		private int mHeight;

		public int X { get { return mX; } set { mX = value; } }
		public int Y { get { return mY; } set { mY = value; } }
		public int Width { get { return mWidth; } set { mWidth = value; } }
		public int Height { get { return mHeight; } set { mHeight = value; } }
	}
}
