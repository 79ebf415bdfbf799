// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.EffectParameterCollection): the parameters of an effect by name; an unknown name gives null, as in XNA.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics {
	public sealed class EffectParameterCollection {
		private readonly Dictionary<string, EffectParameter> mParameters = new Dictionary<string, EffectParameter>();

		public EffectParameter this[string _name] {
			get {
				EffectParameter parameter;
				if (_name != null && mParameters.TryGetValue(_name, out parameter)) {
					return parameter;
				}
				return null;
			}
		}

		internal EffectParameterCollection() {
		}

		internal void Add(string _name, EffectParameter _parameter) {
			mParameters[_name] = _parameter;
		}
	}
}
