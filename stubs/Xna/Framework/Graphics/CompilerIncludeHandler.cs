// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.CompilerIncludeHandler): only the type of an Effect.CompileEffectFromFile parameter; the callers pass null and the stand-in compiler ignores it.
namespace Microsoft.Xna.Framework.Graphics {
	public abstract class CompilerIncludeHandler {
	}
}
