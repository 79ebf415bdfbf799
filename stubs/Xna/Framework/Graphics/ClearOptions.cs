// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.ClearOptions): only the buffer the callers clear, numbered as in XNA.
namespace Microsoft.Xna.Framework.Graphics {
	[System.Flags]
	public enum ClearOptions {
		Target = 1
	}
}
