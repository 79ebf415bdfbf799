// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.RenderTargetUsage): only the usage the callers ask for, numbered as in XNA.
namespace Microsoft.Xna.Framework.Graphics {
	public enum RenderTargetUsage {
		PreserveContents = 1
	}
}
