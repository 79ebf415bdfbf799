// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.EffectPass): one pass of a technique; Begin and End set up nothing, as nothing is drawn.
namespace Microsoft.Xna.Framework.Graphics {
	public sealed class EffectPass {
		internal EffectPass() {
		}

		public void Begin() {
		}

		public void End() {
		}
	}
}
