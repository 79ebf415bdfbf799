// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.SamplerStateCollection): the device's 16 samplers, by index.
namespace Microsoft.Xna.Framework.Graphics {
	public sealed class SamplerStateCollection {
		private const int SamplerCount = 16;

		private readonly SamplerState[] mStates;

		public SamplerState this[int _index] { get { return mStates[_index]; } }

		internal SamplerStateCollection() {
			mStates = new SamplerState[SamplerCount];
			for (int i = 0; i < SamplerCount; i++) {
				mStates[i] = new SamplerState();
			}
		}
	}
}
