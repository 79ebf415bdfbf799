// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.CompilerOptions): only the options the callers pass, numbered as in XNA; the stand-in compiler ignores them.
namespace Microsoft.Xna.Framework.Graphics {
	[System.Flags]
	public enum CompilerOptions {
		None = 0,
		SkipOptimization = 4
	}
}
