// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.EffectPassCollection): the passes of a technique, in the order of the .fx file.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics {
	public sealed class EffectPassCollection : IEnumerable<EffectPass> {
		private readonly List<EffectPass> mPasses = new List<EffectPass>();

		internal EffectPassCollection() {
		}

		internal void Add(EffectPass _pass) {
			mPasses.Add(_pass);
		}

		public IEnumerator<EffectPass> GetEnumerator() {
			return mPasses.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}
}
