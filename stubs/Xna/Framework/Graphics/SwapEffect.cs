// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.SwapEffect): only the value the callers set, numbered as in XNA.
namespace Microsoft.Xna.Framework.Graphics {
	public enum SwapEffect {
		Discard = 1
	}
}
