// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.EffectPool): only the type of an Effect constructor parameter; the callers pass null and the stand-in ignores it.
namespace Microsoft.Xna.Framework.Graphics {
	public class EffectPool {
	}
}
