// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.EffectTechnique): a technique of an effect with its passes.
namespace Microsoft.Xna.Framework.Graphics {
	public sealed class EffectTechnique {
		private readonly EffectPassCollection mPasses = new EffectPassCollection();

		public EffectPassCollection Passes { get { return mPasses; } }

		internal EffectTechnique() {
		}
	}
}
