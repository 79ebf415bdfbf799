// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.TextureAddressMode): Wrap is the value a sampler starts with, Clamp the one the callers set; numbered as in XNA.
namespace Microsoft.Xna.Framework.Graphics {
	public enum TextureAddressMode {
		Wrap = 1,
		Clamp = 3
	}
}
