// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.EffectTechniqueCollection): the techniques of an effect by name; an unknown name gives null, as in XNA.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics {
	public sealed class EffectTechniqueCollection {
		private readonly Dictionary<string, EffectTechnique> mTechniques = new Dictionary<string, EffectTechnique>();

		public EffectTechnique this[string _name] {
			get {
				EffectTechnique technique;
				if (_name != null && mTechniques.TryGetValue(_name, out technique)) {
					return technique;
				}
				return null;
			}
		}

		internal EffectTechniqueCollection() {
		}

		internal void Add(string _name, EffectTechnique _technique) {
			mTechniques[_name] = _technique;
		}
	}
}
