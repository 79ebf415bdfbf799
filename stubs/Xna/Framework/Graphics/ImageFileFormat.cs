// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.ImageFileFormat): only PNG, the one format the stand-in writes.
namespace Microsoft.Xna.Framework.Graphics {
	public enum ImageFileFormat {
		Png = 3
	}
}
