// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.CompiledEffect): what Effect.CompileEffectFromFile gives; its "code" is the list of techniques, passes and parameters found in the .fx file.
namespace Microsoft.Xna.Framework.Graphics {
	public struct CompiledEffect {
		private byte[] mEffectCode;

		internal CompiledEffect(byte[] _effectCode) {
			mEffectCode = _effectCode;
		}

		public byte[] GetEffectCode() {
			return mEffectCode;
		}
	}
}
