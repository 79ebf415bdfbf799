// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.GraphicsAdapter): one default adapter, which has no properties.
namespace Microsoft.Xna.Framework.Graphics {
	public sealed class GraphicsAdapter {
		private static readonly GraphicsAdapter mDefaultAdapter = new GraphicsAdapter();

		public static GraphicsAdapter DefaultAdapter { get { return mDefaultAdapter; } }

		private GraphicsAdapter() {
		}
	}
}
