// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.Texture2D): a picture's size; FromFile reads the picture with System.Drawing to learn it and keeps no pixels.
using System;
using System.Drawing;
using System.IO;

namespace Microsoft.Xna.Framework.Graphics {
	public class Texture2D : IDisposable {
		private int mWidth;
		private int mHeight;

		public int Width { get { return mWidth; } }
		public int Height { get { return mHeight; } }

		internal Texture2D(int _width, int _height) {
			if (_width <= 0 || _height <= 0) {
				throw new ArgumentOutOfRangeException("_width", "A texture needs a width and height above 0.");
			}
			mWidth = _width;
			mHeight = _height;
		}

		/// <summary>Throws FileNotFoundException for a missing file and InvalidOperationException for a file that is no picture.</summary>
		public static Texture2D FromFile(GraphicsDevice _graphicsDevice, string _filename) {
			if (_graphicsDevice == null) {
				throw new ArgumentNullException("_graphicsDevice");
			}
			if (_filename == null) {
				throw new ArgumentNullException("_filename");
			}
			if (!File.Exists(_filename)) {
				throw new FileNotFoundException("The texture file was not found.", _filename);
			}
			using (FileStream stream = File.OpenRead(_filename)) {
				return FromPicture(stream, _filename);
			}
		}

		/// <summary>Throws InvalidOperationException for data that is no picture.</summary>
		public static Texture2D FromFile(GraphicsDevice _graphicsDevice, Stream _textureStream) {
			if (_graphicsDevice == null) {
				throw new ArgumentNullException("_graphicsDevice");
			}
			if (_textureStream == null) {
				throw new ArgumentNullException("_textureStream");
			}
			return FromPicture(_textureStream, "stream");
		}

		private static Texture2D FromPicture(Stream _stream, string _source) {
			try {
				using (Image picture = Image.FromStream(_stream)) {
					return new Texture2D(picture.Width, picture.Height);
				}
			} catch (ArgumentException e) {
				throw new InvalidOperationException("The texture " + _source + " is not a picture.", e);
			} catch (OutOfMemoryException e) {
				// GDI+ reports unknown picture formats as out of memory.
				throw new InvalidOperationException("The texture " + _source + " is not a picture.", e);
			}
		}

		/// <summary>The stand-in holds nothing to free.</summary>
		public void Dispose() {
		}
	}
}
