// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.PresentationParameters): the settings the callers give the device; only stored.
namespace Microsoft.Xna.Framework.Graphics {
	public class PresentationParameters {
		private bool mIsFullScreen;
		private int mBackBufferCount;
		private int mBackBufferWidth;
		private int mBackBufferHeight;
		private SurfaceFormat mBackBufferFormat;
		private bool mEnableAutoDepthStencil;
		private PresentInterval mPresentationInterval;
		private MultiSampleType mMultiSampleType;
		private int mMultiSampleQuality;
		private SwapEffect mSwapEffect;
		private PresentOptions mPresentOptions;

		public bool IsFullScreen { get { return mIsFullScreen; } set { mIsFullScreen = value; } }
		public int BackBufferCount { get { return mBackBufferCount; } set { mBackBufferCount = value; } }
		/// <summary>0 means: take the width of the window's client area (set when the device is made or reset).</summary>
		public int BackBufferWidth { get { return mBackBufferWidth; } set { mBackBufferWidth = value; } }
		/// <summary>0 means: take the height of the window's client area (set when the device is made or reset).</summary>
		public int BackBufferHeight { get { return mBackBufferHeight; } set { mBackBufferHeight = value; } }
		public SurfaceFormat BackBufferFormat { get { return mBackBufferFormat; } set { mBackBufferFormat = value; } }
		public bool EnableAutoDepthStencil { get { return mEnableAutoDepthStencil; } set { mEnableAutoDepthStencil = value; } }
		public PresentInterval PresentationInterval { get { return mPresentationInterval; } set { mPresentationInterval = value; } }
		public MultiSampleType MultiSampleType { get { return mMultiSampleType; } set { mMultiSampleType = value; } }
		public int MultiSampleQuality { get { return mMultiSampleQuality; } set { mMultiSampleQuality = value; } }
		public SwapEffect SwapEffect { get { return mSwapEffect; } set { mSwapEffect = value; } }
		public PresentOptions PresentOptions { get { return mPresentOptions; } set { mPresentOptions = value; } }
	}
}
