// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.EffectParameter): a parameter of an effect; SetValue only keeps the value, as nothing is drawn.
namespace Microsoft.Xna.Framework.Graphics {
	public sealed class EffectParameter {
		private object mValue;

		internal EffectParameter() {
		}

		public void SetValue(Matrix _value) {
			mValue = _value;
		}

		public void SetValue(Vector4 _value) {
			mValue = _value;
		}

		public void SetValue(Texture2D _value) {
			mValue = _value;
		}
	}
}
