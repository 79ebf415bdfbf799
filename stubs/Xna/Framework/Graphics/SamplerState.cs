// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.SamplerState): the address modes of one texture sampler; only stored.
namespace Microsoft.Xna.Framework.Graphics {
	public sealed class SamplerState {
		private TextureAddressMode mAddressU = TextureAddressMode.Wrap;
		private TextureAddressMode mAddressV = TextureAddressMode.Wrap;

		public TextureAddressMode AddressU { get { return mAddressU; } set { mAddressU = value; } }
		public TextureAddressMode AddressV { get { return mAddressV; } set { mAddressV = value; } }

		internal SamplerState() {
		}
	}
}
