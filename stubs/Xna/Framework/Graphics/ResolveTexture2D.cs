// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.ResolveTexture2D): a texture that keeps a pixel array (GetData/SetData) and saves it as PNG with System.Drawing.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics {
	public class ResolveTexture2D : Texture2D {
		private GraphicsDevice mGraphicsDevice;
		private SurfaceFormat mFormat;
		private Color[] mPixels;

		public ResolveTexture2D(GraphicsDevice _graphicsDevice, int _width, int _height, int _numberLevels, SurfaceFormat _format) : base(_width, _height) {
			if (_graphicsDevice == null) {
				throw new ArgumentNullException("_graphicsDevice");
			}
			mGraphicsDevice = _graphicsDevice;
			mFormat = _format;
			mPixels = new Color[_width * _height];
		}

		/// <summary>Copies the pixels, row by row, into _data; T must be Color and _data as long as the texture has pixels.</summary>
		public void GetData<T>(T[] _data) where T : struct {
			CheckPixelArray(_data);
			Array.Copy(mPixels, _data, mPixels.Length);
		}

		/// <summary>Takes the pixels, row by row, from _data; T must be Color and _data as long as the texture has pixels.</summary>
		public void SetData<T>(T[] _data) where T : struct {
			CheckPixelArray(_data);
			Array.Copy(_data, mPixels, mPixels.Length);
		}

		/// <summary>Writes the pixels to _filename; only ImageFileFormat.Png is known.</summary>
		public void Save(string _filename, ImageFileFormat _format) {
			if (_filename == null) {
				throw new ArgumentNullException("_filename");
			}
			if (_format != ImageFileFormat.Png) {
				throw new NotSupportedException("The stand-in saves PNG only.");
			}
			int[] argb = new int[mPixels.Length];
			for (int i = 0; i < mPixels.Length; i++) {
				Color pixel = mPixels[i];
				argb[i] = (pixel.A << 24) | (pixel.R << 16) | (pixel.G << 8) | pixel.B;
			}
			using (Bitmap picture = new Bitmap(Width, Height, PixelFormat.Format32bppArgb)) {
				BitmapData bits = picture.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
				try {
					for (int y = 0; y < Height; y++) {
						Marshal.Copy(argb, y * Width, IntPtr.Add(bits.Scan0, y * bits.Stride), Width);
					}
				} finally {
					picture.UnlockBits(bits);
				}
				picture.Save(_filename, ImageFormat.Png);
			}
		}

		internal void ClearPixels() {
			Array.Clear(mPixels, 0, mPixels.Length);
		}

		private void CheckPixelArray<T>(T[] _data) {
			if (_data == null) {
				throw new ArgumentNullException("_data");
			}
			if (typeof(T) != typeof(Color)) {
				throw new NotSupportedException("The stand-in keeps Color pixels only.");
			}
			if (_data.Length != mPixels.Length) {
				throw new ArgumentException("The array must hold exactly " + mPixels.Length + " pixels.", "_data");
			}
		}
	}
}
