// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.PresentInterval): only the interval the callers set, numbered as in XNA.
namespace Microsoft.Xna.Framework.Graphics {
	public enum PresentInterval {
		One = 1
	}
}
