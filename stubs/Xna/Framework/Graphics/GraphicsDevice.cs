// Stand-in for XNA 3.1 (Microsoft.Xna.Framework.Graphics.GraphicsDevice): a device bound to a window handle that keeps its settings and draws nothing; it is never lost.
using System;
using System.Windows.Forms;

namespace Microsoft.Xna.Framework.Graphics {
	public class GraphicsDevice : IDisposable {
		private GraphicsAdapter mAdapter;
		private DeviceType mDeviceType;
		private IntPtr mWindowHandle;
		private PresentationParameters mPresentationParameters;
		private Viewport mViewport;
		private VertexDeclaration mVertexDeclaration;
		private readonly SamplerStateCollection mSamplerStates = new SamplerStateCollection();
		private bool mIsDisposed;

		/// <summary>Never raised: the stand-in device is never lost.</summary>
		public event EventHandler DeviceLost { add { } remove { } }
		/// <summary>Raised after each Reset.</summary>
		public event EventHandler DeviceReset;

		public PresentationParameters PresentationParameters { get { return mPresentationParameters; } }
		public Viewport Viewport { get { return mViewport; } set { mViewport = value; } }
		public VertexDeclaration VertexDeclaration { get { return mVertexDeclaration; } set { mVertexDeclaration = value; } }
		public SamplerStateCollection SamplerStates { get { return mSamplerStates; } }
		/// <summary>
		/// This stub always reports Normal, while XNA reports Lost or NotReset once the device is
		/// lost.
		/// </summary>
		public GraphicsDeviceStatus GraphicsDeviceStatus { get { return GraphicsDeviceStatus.Normal; } }

		/// <summary>A back buffer size of 0 is taken from the client area of the window behind _windowHandle.</summary>
		public GraphicsDevice(GraphicsAdapter _adapter, DeviceType _deviceType, IntPtr _windowHandle, PresentationParameters _presentationParameters) {
			if (_adapter == null) {
				throw new ArgumentNullException("_adapter");
			}
			if (_presentationParameters == null) {
				throw new ArgumentNullException("_presentationParameters");
			}
			mAdapter = _adapter;
			mDeviceType = _deviceType;
			mWindowHandle = _windowHandle;
			ApplyParameters(_presentationParameters);
		}

		public void Reset() {
			Reset(mPresentationParameters);
		}

		public void Reset(PresentationParameters _presentationParameters) {
			if (_presentationParameters == null) {
				throw new ArgumentNullException("_presentationParameters");
			}
			CheckNotDisposed();
			ApplyParameters(_presentationParameters);
			EventHandler handler = DeviceReset;
			if (handler != null) {
				handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Clear, DrawUserPrimitives, SetRenderTarget and Present only check for disposal here; in
		/// XNA they clear the buffers, draw, bind the target and show the back buffer.
		/// </summary>
		public void Clear(ClearOptions _options, Color _color, float _depth, int _stencil) {
			CheckNotDisposed();
		}

		public void DrawUserPrimitives<T>(PrimitiveType _primitiveType, T[] _vertexData, int _vertexOffset, int _primitiveCount) where T : struct {
			CheckNotDisposed();
		}

		/// <summary>_renderTarget null means the back buffer again.</summary>
		public void SetRenderTarget(int _renderTargetIndex, RenderTarget2D _renderTarget) {
			CheckNotDisposed();
		}

		/// <summary>Nothing was drawn, so the resolved picture is all transparent black.</summary>
		public void ResolveBackBuffer(ResolveTexture2D _destination) {
			if (_destination == null) {
				throw new ArgumentNullException("_destination");
			}
			CheckNotDisposed();
			_destination.ClearPixels();
		}

		public void Present() {
			CheckNotDisposed();
		}

		public void Dispose() {
			mIsDisposed = true;
		}

		private void ApplyParameters(PresentationParameters _presentationParameters) {
			if (_presentationParameters.BackBufferWidth <= 0 || _presentationParameters.BackBufferHeight <= 0) {
				Control window = Control.FromHandle(mWindowHandle);
				if (window == null) {
					throw new ArgumentException("The back buffer has no size and there is no window to take it from.");
				}
				if (_presentationParameters.BackBufferWidth <= 0) {
					_presentationParameters.BackBufferWidth = window.ClientSize.Width;
				}
				if (_presentationParameters.BackBufferHeight <= 0) {
					_presentationParameters.BackBufferHeight = window.ClientSize.Height;
				}
			}
			mPresentationParameters = _presentationParameters;
			Viewport viewport = new Viewport();
			viewport.Width = _presentationParameters.BackBufferWidth;
			viewport.Height = _presentationParameters.BackBufferHeight;
			mViewport = viewport;
		}

		private void CheckNotDisposed() {
			if (mIsDisposed) {
				throw new ObjectDisposedException("GraphicsDevice");
			}
		}
	}
}
