// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.SurfaceFormat): only the format the callers use (32 bit ARGB), numbered as in XNA.
namespace Microsoft.Xna.Framework.Graphics {
	public enum SurfaceFormat {
		Color = 1
	}
}
