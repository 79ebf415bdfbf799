// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.PresentOptions): only the value the callers set, numbered as in XNA.
namespace Microsoft.Xna.Framework.Graphics {
	[System.Flags]
	public enum PresentOptions {
		None = 0
	}
}
