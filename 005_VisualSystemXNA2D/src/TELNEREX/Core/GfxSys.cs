/*
 * Wraps an XNA GraphicsDevice created on a Windows Forms window and gives the engine 2D
 * primitives, sprites and font glyphs. Frames are drawn into an off-screen ScreenBuffer;
 * StopRendering then copies that buffer onto the real screen, letterboxed to the rectangle
 * InitScaling computes, and FlipBuffers presents the result. When the device is lost, FlipBuffers
 * waits for the device to come back, resets it, rebuilds the effects and increments mResetCounter.
 * Bitmaps compare their own counter with it and rebuild themselves when it has changed. Init must
 * run before anything else, and Init2DRendering must have created the effects before any Draw
 * method is called, because those methods use the effects without null checks.
 */
using System;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

namespace TELNEREX.Core
{
    /// <summary>   Graphics system. </summary>
    public class GfxSys : Phase.NET.GfxBase.IGfxSys
    {
        /// <summary>   Blit correction necessary for DirectX Systems (so that 0,0
        ///             lies in top left pixel). </summary>
        private const float mBlitCorr = 0.5f;


        /// <summary>   Main window. </summary>
        private Form mWindow;

        /// <summary>   The XNA graphics device. </summary>
        private GraphicsDevice mGfx;
        /// <summary>   2D effect used for drawing lines and shapes. </summary>
        private Effect mEffect2D;
        /// <summary>
        /// Effect for textured quads; its technique is fixed to "Sprite" in Init2DRendering, and
        /// DrawSprite binds the texture per call.
        /// </summary>
        private Effect mEffectSprite;
        /// <summary>
        /// Effect for font glyphs; DrawFont switches its technique per call to one of the names in
        /// mChannelNames.
        /// </summary>
        private Effect mEffectFont;
        /// <summary>
        /// Vertex layout for untextured, coloured vertices, used by every primitive-drawing method.
        /// </summary>
        private VertexDeclaration mVertexDecl2D;
        /// <summary>
        /// Vertex layout for coloured, textured vertices, shared by DrawSprite and DrawFont.
        /// </summary>
        private VertexDeclaration mVertexDeclSpriteFont;
        /// <summary>   The screen buffer. </summary>
        private ScreenBuffer mScreen;
        /// <summary>   The real screen. </summary>
        private Screen mRealScreen;
        /// <summary>   The current rt. </summary>
        private DrawableBitmap2D mCurrentRT;
        /// <summary>
        /// Pixel-to-clip-space matrix. The constructor sets its fixed entries and
        /// ViewportSizeChanged fills in the scale and offset.
        /// </summary>
        private Matrix mProjectionMatrix;
        /// <summary>
        /// Local copy of the device viewport: SetDrawArea edits it, and ViewportSizeChanged reads
        /// it to build the projection.
        /// </summary>
        Viewport mViewport;
        /// <summary>
        /// Cleared by a device loss or a failed reset. While it is false, FlipBuffers tries to
        /// recover the device instead of presenting.
        /// </summary>
        private bool mReadyToRender;

        /// <summary>
        /// Presentation settings that the device is created and reset with; SwitchFullScreen edits
        /// them before each reset.
        /// </summary>
        private PresentationParameters mPParm;
        /// <summary>
        /// Incremented after each successful device reset or mode switch, so that bitmaps holding
        /// an older value know to rebuild their device resources.
        /// </summary>
        private int mResetCounter;

        /// <summary>
        /// Preset to 800x600 in the constructor.
        /// </summary>
        private Rectangle2D<float> mFullScreenResolution;
        /// <summary>
        /// Window position and client size, taken from the form by SetupScreenParams and reused by
        /// SetupWindow to place the window in windowed mode.
        /// </summary>
        private Rectangle2D<float> mWindowedResolution;
        /// <summary>
        /// Destination rectangle on the real screen where the off-screen buffer is drawn. Its X and
        /// Y are the centring offsets and its Width and Height the scaled size.
        /// </summary>
        private Rectangle2D<float> mScreenOffset;
        /// <summary>
        /// Whether the off-screen buffer may be stretched to fill the real screen; SetScreenSize
        /// also uses it to pick the back-buffer size.
        /// </summary>
        private bool mScaling;

        internal GraphicsDevice Device { get { return mGfx; } }

        /// <summary>
        /// Drawable bitmaps can read and write this. It is reset to null after every device init or
        /// reset.
        /// </summary>
        internal DrawableBitmap2D CurrentRT { get { return mCurrentRT; } set { mCurrentRT = value; } }

        public override IScreen Screen { get { return mScreen; } }
        internal IScreen RealScreen { get { return mRealScreen; } }

        /// <summary>   Query if this object is ready to render. </summary>
        /// <returns>   True if ready to render, false if not. </returns>
        public bool ReadyToRender { get { return mReadyToRender; } }
        /// <summary>
        /// Compared against Bitmap2D.ResetCounter in DrawSprite and DrawFont to detect textures
        /// created before the last reset.
        /// </summary>
        internal int ResetCounter { get { return mResetCounter; } }

        public bool IsFullScreen { get { return mPParm.IsFullScreen; } }

        /// <summary>
        /// Where and how large the off-screen buffer appears on the real screen, as computed by
        /// InitScaling.
        /// </summary>
        public override Rectangle2D<float> ScreenOffsets { get { return mScreenOffset; } }
        /// <summary>   Initializes a new instance of the &lt;see cref="GfxSys"/&gt; class. </summary>
        /// <param name="_window">  The window. </param>
        public GfxSys(Form _window)
        {
            // Only the window is stored here; the device, effects and screens are created later by
            // Init.
            mWindow = _window;
            mGfx = null;
            mEffect2D = null;
            mEffectSprite = null;
            mEffectFont = null;
            mScreen = null;
            mRealScreen = null;
            mCurrentRT = mScreen;
            mReadyToRender = false;
            mPParm = null;
            mResetCounter = 0;
            // An identity matrix with M33 set to 0. Under XNA's row-vector convention the output z
            // becomes x*M13 + y*M23 + z*0 + M43 = 0, so the z of 1.0 used by every vertex here has
            // no effect.
            mProjectionMatrix = Matrix.Identity;
            mProjectionMatrix.M33 = 0.0f;
            // The origin is moved to the top-left corner of clip space. M11 and M22 stay at 1
            // until ViewportSizeChanged scales them.
            mProjectionMatrix.M41 = -1.0f;
            mProjectionMatrix.M42 = 1.0f;
            mFullScreenResolution = new Rectangle2D<Single>(0, 0, 800, 600);
        }
        /// <summary>   Initialises this GfxSys. </summary>
        /// <param name="_fullScreen">  True if full screen. </param>
        /// <param name="_scale">       True to scale. </param>
        public void Init(bool _fullScreen, bool _scale)
        {
            // The device needs a window handle, so Init cannot proceed without a form.
            if (mWindow == null)
                throw new Exception("No window set");

            mScaling = _scale;
            
            // Builds the settings for a single 32-bit colour back buffer with vsync
            // (PresentInterval.One) and no depth buffer. This is why Clear only clears the render
            // target.
            mPParm = new PresentationParameters();
            mPParm.IsFullScreen = _fullScreen;
            mPParm.BackBufferCount = 1;
            mPParm.EnableAutoDepthStencil = false;
            mPParm.PresentationInterval = PresentInterval.One;
            mPParm.BackBufferFormat = SurfaceFormat.Color;
            mPParm.MultiSampleType = MultiSampleType.None;
            mPParm.SwapEffect = SwapEffect.Discard;
            mPParm.MultiSampleQuality = 0;
			mPParm.PresentOptions = PresentOptions.None;
            // The back-buffer size is set explicitly only for full-screen start. In windowed start
            // the PresentationParameters defaults are left as they are.
            if(_fullScreen)
                SetScreenSize();
            
            // Records the current window placement before SetupWindow can move the window.
            SetupScreenParams();
            
            GraphicsDevice gfxDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, DeviceType.Hardware, mWindow.Handle, mPParm);
            // The rest of initialisation is shared with callers that supply their own device.
            Init(gfxDevice, _scale);
        }

        public void Init(GraphicsDevice _gfxDevice, bool _scale)
        {
            mGfx = _gfxDevice;
            // mPParm is null only when this overload is called directly with an external device.
            // In that case the device's own parameters are adopted so that later resets reuse
            // them.
            if (mPParm == null)
            {
                mPParm = _gfxDevice.PresentationParameters;
            }
            mGfx.DeviceLost += new System.EventHandler(OnGfxDeviceLost);
            mGfx.DeviceReset += new System.EventHandler(OnGfxDeviceReset);
            // Resets the device once after the event handlers are attached, so that mPParm is in
            // effect before the screens are created.
            mGfx.Reset();

            // Both screens are created only after the reset: InitScaling below needs their sizes,
            // and StopRendering needs both to be non-null.
            mScreen = new ScreenBuffer(this);
            mRealScreen = new Screen(this);
            mCurrentRT = null;
            // The off-screen buffer becomes the active draw target for the first frame.
            mScreen.BeginDraw();

            InitScaling(_scale);

            // Sets the window style after the device exists, using mPParm.IsFullScreen, which is
            // also correct when the device came from outside.
            SetupWindow(mPParm.IsFullScreen);
            mReadyToRender = true;
        }
        private void SetupScreenParams()
        {
            // The current form position and client size are saved as the windowed-mode placement.
            mWindowedResolution.X = mWindow.Location.X;
            mWindowedResolution.Y = mWindow.Location.Y;
            mWindowedResolution.Width = mWindow.ClientSize.Width;
            mWindowedResolution.Height = mWindow.ClientSize.Height;

        }
        /// <summary>
        /// Chooses the back-buffer size. Full screen or scaling uses the primary monitor
        /// resolution, raised to 1024x768 if the monitor is smaller in either dimension; otherwise
        /// the size is fixed at 1024x768. For example, a 1280x720 monitor fails the height test and
        /// becomes 1024x768.
        /// </summary>
        private void SetScreenSize()
        {
            System.Drawing.Size screenResolution = System.Windows.Forms.SystemInformation.PrimaryMonitorSize;

            if (screenResolution.Width < 1024 || screenResolution.Height < 768)
            {
                screenResolution.Width = 1024;
                screenResolution.Height = 768;
            }
            if (mPParm.IsFullScreen || mScaling)
            {
                mPParm.BackBufferWidth = screenResolution.Width;
                mPParm.BackBufferHeight = screenResolution.Height;
            }
            else
            {
                mPParm.BackBufferWidth = 1024;
                mPParm.BackBufferHeight = 768;
            }
        }
        /// <summary>
        /// Fits the off-screen buffer into the real screen while keeping its aspect ratio, then
        /// centres it. Scaling happens only when requested and when the real screen is strictly
        /// larger in both width and height; otherwise the buffer is drawn at 1:1 and centred.
        /// </summary>
        private void InitScaling(bool _scale)
        {
            mScaling = _scale;
            mViewport = mGfx.Viewport;
            mScreenOffset.Width = mScreen.Width;
            mScreenOffset.Height = mScreen.Height;

            // Example with a 1024x768 buffer and a 1920x1080 real screen. Fitting to width gives
            // height 768*1920/1024 = 1440, which is more than 1080. Fitting to height instead
            // gives width 1024*1080/768 = 1440. The inner check then reverts to 1:1 only if both
            // fits overflow.
            if (_scale && mRealScreen.Width > mScreenOffset.Width && mRealScreen.Height > mScreenOffset.Height)
            {
                mScreenOffset.Width = mRealScreen.Width;
                mScreenOffset.Height = (mScreen.Height * mRealScreen.Width) / mScreen.Width;
                if (mScreenOffset.Height > mRealScreen.Height)
                {
                    mScreenOffset.Height = mRealScreen.Height;
                    mScreenOffset.Width = (mScreen.Width * mRealScreen.Height) / mScreen.Height;
                    if (mScreenOffset.Width > mRealScreen.Width)
                    {
                        mScreenOffset.Width = mScreen.Width;
                        mScreenOffset.Height = mScreen.Height;
                    }
                }
            }
            // Centres the destination rectangle. In the example above, X = (1920-1440)/2 = 240 and
            // Y = 0, so black bars appear left and right. The offsets become negative if the
            // buffer is larger than the real screen.
            mScreenOffset.X = (mRealScreen.Width - mScreenOffset.Width) * 0.5f;
            mScreenOffset.Y = (mRealScreen.Height - mScreenOffset.Height) * 0.5f;
        }
        public void Shutdown()
        {
            // Guarded so that repeated calls, or a call before Init, do nothing.
            if (mGfx != null)
            {
                mGfx.Dispose();
                mGfx = null;
            }
        }

        /// <summary>
        /// Changes between windowed and full-screen mode by resetting the existing device with new
        /// parameters rather than creating a new one. If the window change or the reset throws, the
        /// method clears mReadyToRender and returns early, and FlipBuffers then retries the reset
        /// on later frames.
        /// </summary>
        public override void SwitchFullScreen(bool _fullScreen, bool _scaling)
        {
            mPParm.IsFullScreen = _fullScreen;
            mScaling = _scaling;

            // The screens are disposed before the reset, presumably to release device resources
            // that cannot survive it.
            mScreen.Dispose();
            mRealScreen.Dispose();

            SetScreenSize();
            SetupScreenParams();
            try
            {
                // The window style is applied before Reset, so the window already has its new size
                // and border when the device resets.
                SetupWindow(_fullScreen);
                mGfx.Reset(mPParm);

            }
            catch (Exception)
            {
                mReadyToRender = false;
                return;
            }
            mRealScreen.Dispose();
            mRealScreen = new Screen(this);

            // A successful switch counts as a reset, which invalidates every bitmap's device
            // resources through the counter check in DrawSprite and DrawFont.
            ++mResetCounter;
            // Effects and vertex declarations are rebuilt on the reset device before anything is
            // drawn.
            Init2DRendering();
            mCurrentRT = null;
            mScreen.BeginDraw();
            // Scaling is recomputed because the real screen size may have changed with the mode.
            InitScaling(mScaling);
            // InitScaling refreshed mViewport from the device, so the projection is rebuilt for
            // the new viewport.
            ViewportSizeChanged();
        }
        /// <summary>
        /// Windowed mode gets a fixed single border and a client area matching the back buffer,
        /// placed at the saved position. Full-screen mode gets a borderless, topmost window
        /// covering the primary monitor.
        /// </summary>
        private void SetupWindow(bool _fullScreen)
        {
            if (!_fullScreen && mWindow != null)
            {
                mWindow.TopMost = false;
                mWindow.MinimumSize = new System.Drawing.Size(0, 0);
                mWindow.FormBorderStyle = FormBorderStyle.FixedSingle;
                mWindow.ClientSize = new System.Drawing.Size(mPParm.BackBufferWidth, mPParm.BackBufferHeight);
                mWindow.Location = new System.Drawing.Point((int)mWindowedResolution.X, (int)mWindowedResolution.Y);
                mWindow.Invalidate();
            }
            else
            {
                if(mWindow != null)
                {
                    mWindow.TopMost = true;
                    mWindow.Location = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Location;
                    mWindow.Size = System.Windows.Forms.SystemInformation.PrimaryMonitorSize;
                    mWindow.FormBorderStyle = FormBorderStyle.None;
                    mWindow.Invalidate();
                }
            }
        }
        #region graphics device events

        /// <summary>
        /// Stops presenting until FlipBuffers sees the device return to a usable state.
        /// </summary>
        protected void OnGfxDeviceLost(object sender, System.EventArgs e)
        {
            mReadyToRender = false;
        }

        protected void OnGfxDeviceReset(object sender, System.EventArgs e)
        {
        }

        #endregion //graphics device events

        /// <summary>
        /// Clears to ColorHDR.Transparent.
        /// </summary>
        internal void Clear()
        {
            Clear(ColorHDR.Transparent);
        }

        internal void Clear(ColorHDR _color)
        {
			// Only the colour target is cleared, because the device is created without a
			// depth/stencil buffer. The depth 1 and stencil 0 arguments are ignored.
			mGfx.Clear(ClearOptions.Target, new Microsoft.Xna.Framework.Graphics.Color(_color.R, _color.G, _color.B, _color.A), 1f, 0);
        }

        internal void StartRendering()
        {
        }

        /// <summary>
        /// Composes the final image: the real screen is cleared so that the letterbox borders are
        /// blank, then the whole off-screen buffer is stretched into the mScreenOffset rectangle.
        /// </summary>
        internal void StopRendering()
        {
            if (mScreen != null && mRealScreen != null)
            {
                mRealScreen.Clear();
                mRealScreen.DrawSprite(mScreen, 0, 0, mScreen.Width, mScreen.Height, mScreenOffset.X, mScreenOffset.Y, mScreenOffset.Width, mScreenOffset.Height);
            }
        }

        /// <summary>
        /// Presents the frame when the device is usable; otherwise it steps the device through
        /// recovery, one attempt per call.
        /// </summary>
        internal void FlipBuffers()
        {
            if (mReadyToRender)
            {
                try
                {
                    mGfx.Present();
                }
                catch(Microsoft.Xna.Framework.Graphics.DeviceLostException)
                {
                    // Presenting failed because the device was lost; the render target is dropped
                    // and recovery continues on later calls.
                    mCurrentRT = null;
                }
            }
            else
            {
                switch (mGfx.GraphicsDeviceStatus)
                {
                    // The device is still lost and cannot be reset yet, so the next call tries
                    // again.
                    case Microsoft.Xna.Framework.Graphics.GraphicsDeviceStatus.Lost:
                        break;

                    // The device can be reset now. If it is lost again during the reset, the
                    // exception is swallowed and the status is checked again next call.
                    case Microsoft.Xna.Framework.Graphics.GraphicsDeviceStatus.NotReset:
						try
						{
							mGfx.Reset(mPParm);
						}
						catch(Microsoft.Xna.Framework.Graphics.DeviceLostException)
						{
						}
                        break;

                    // The reset has succeeded: the reset counter is incremented, effects are
                    // rebuilt, the draw target is cleared, and presenting resumes on the next
                    // call.
                    case Microsoft.Xna.Framework.Graphics.GraphicsDeviceStatus.Normal:
                        ++mResetCounter;
                        Init2DRendering();
                        mCurrentRT = null;
                        mScreen.BeginDraw();
                        mReadyToRender = true;
                        break;
                }
            }
        }
        /// <summary>   Initialises the 2 d rendering. </summary>
        public void Init2DRendering()
        {
            // Each effect file is compiled from source at runtime, relative to the working
            // directory, and bound to a named technique. A missing file or technique throws here.
            String effectFilename = "../data/effect/Simple2D.fx";
            CompiledEffect compiledEffect = Effect.CompileEffectFromFile(effectFilename, null, null, CompilerOptions.SkipOptimization, Microsoft.Xna.Framework.TargetPlatform.Windows);
            mEffect2D = new Effect(mGfx, compiledEffect.GetEffectCode(), CompilerOptions.None, null);
            mEffect2D.CurrentTechnique = mEffect2D.Techniques["Simple2D"];

            effectFilename = "../data/effect/Sprites.fx";
            compiledEffect = Effect.CompileEffectFromFile(effectFilename, null, null, CompilerOptions.SkipOptimization, Microsoft.Xna.Framework.TargetPlatform.Windows);
            mEffectSprite = new Effect(mGfx, compiledEffect.GetEffectCode(), CompilerOptions.None, null);
            mEffectSprite.CurrentTechnique = mEffectSprite.Techniques["Sprite"];

            effectFilename = "../data/effect/PackedFonts.fx";
            compiledEffect = Effect.CompileEffectFromFile(effectFilename, null, null, CompilerOptions.SkipOptimization, Microsoft.Xna.Framework.TargetPlatform.Windows);
            mEffectFont = new Effect(mGfx, compiledEffect.GetEffectCode(), CompilerOptions.None, null);
            mEffectFont.CurrentTechnique = mEffectFont.Techniques["FontA"];

            // The primitive methods use the position-and-colour layout; sprites and fonts use
            // position, colour and texture coordinates.
            mVertexDecl2D = new VertexDeclaration(mGfx, VertexPositionColor.VertexElements);
            mVertexDeclSpriteFont = new VertexDeclaration(mGfx, VertexPositionColorTexture.VertexElements);
            // The new effects receive the current projection matrix.
            ViewportSizeChanged();
        }

        /// <summary>
        /// Font techniques indexed by the channel argument of DrawFont; valid indices are 0 to 4.
        /// </summary>
        readonly String[] mChannelNames = new string[] { "FontA", "FontR", "FontG", "FontB", "FontO" };

        private void ViewportSizeChanged()
        {
            // we use our own matrix, so that in case we use DX8, we get to the upper left pixel of the viewport with 0,0
            mProjectionMatrix.M11 = 2.0f / mViewport.Width;
            // Maps viewport pixels to clip space. For an 800x600 viewport at 0,0: M11 = 0.0025 and
            // M22 = -0.00333, so pixel (0,0) maps to (-1,1) and pixel (800,600) maps to (1,-1).
            mProjectionMatrix.M22 = -2.0f / mViewport.Height;
            // Subtracting the viewport offset keeps drawing coordinates in full-target pixels.
            // With X = 100 and Width = 800, M41 = -1.25, so x = 100 maps to -1.25 + 0.25 = -1, the
            // left edge of the viewport.
            mProjectionMatrix.M41 = -1f - (2f * mViewport.X) / mViewport.Width;
            mProjectionMatrix.M42 = 1f + (2f * mViewport.Y) / mViewport.Height;
            // Each effect that already exists receives the matrix; before Init2DRendering has run,
            // the effects are null and are skipped.
            if (mEffect2D != null)
                mEffect2D.Parameters["WorldViewProj"].SetValue(mProjectionMatrix);
            if (mEffectSprite != null)
                mEffectSprite.Parameters["WorldViewProj"].SetValue(mProjectionMatrix);
            if (mEffectFont != null)
                mEffectFont.Parameters["WorldViewProj"].SetValue(mProjectionMatrix);
        }

        /// <summary>   Sets draw area. </summary>
        /// <param name="_area">    The area. </param>
        internal void SetDrawArea(Rectangle2D<float> _area)
        {
            SetDrawArea(_area.X, _area.Y, _area.Width, _area.Height);
        }

        /// <summary>
        /// Restricts drawing to a sub-rectangle. The values are truncated toward zero by the int
        /// casts, so 10.7 becomes 10. The projection is then rebuilt so that coordinates stay
        /// absolute.
        /// </summary>
        internal void SetDrawArea(float _x, float _y, float _w, float _h)
        {
            mViewport.X = (int)(_x);
            mViewport.Y = (int)(_y);
            mViewport.Width = (int)(_w);
            mViewport.Height = (int)(_h);
            mGfx.Viewport = mViewport;
            ViewportSizeChanged();
        }

        internal void DrawFilledCircle(Circle2D<float> _circle, ColorHDR _color)
        {
            DrawFilledCircle(_circle.X, _circle.Y, _circle.Radius, _color);
        }

        /// <summary>
        /// Draws a solid disc as a triangle fan around the centre. The segment count grows roughly
        /// with 3*sqrt(radius), with a minimum of 8. For radius 100 that gives 300/10 = 30
        /// segments; for radius 4 it gives 12/2 = 6, which is raised to 8. Radii below 1 draw
        /// nothing.
        /// </summary>
        internal void DrawFilledCircle(float _x, float _y, float _radius, ColorHDR _color)
        {
            // circles with smaller radius then 1 is not drawn
            if (_radius < 1.0f)
                return;

            // in case the radius is large we want to have a large amount of segmentations
            int segments = (3 * (int)_radius) / (int)Math.Sqrt(_radius);
            // Circle has to have at least 8 segments 
            if (segments < 8)
                segments = 8;

            // seg degrees
            double segmentArg = (2.0 * Math.PI) / segments;
            // The array holds the centre, the rim points 1 to segments, and a closing point equal
            // to point 1, so that the fan of `segments` triangles ends where it began.
            Microsoft.Xna.Framework.Graphics.VertexPositionColor[] vertices = new VertexPositionColor[segments + 2];
            //0. Borderpoint
            vertices[0].Position = new Microsoft.Xna.Framework.Vector3((float)_x, (float)_y, 1.0f);
            vertices[0].Color = new Microsoft.Xna.Framework.Graphics.Color(_color.R, _color.G, _color.B, _color.A);
            

            //Segmentation Points
            for (int i = 1; i <= segments; i++)
            {
                // The rim points sit radius+0.01 from the centre. Sin drives X and cos drives Y,
                // and the walk starts one segment past the point directly below the centre (screen
                // Y grows downward).
                double X = _x + (Math.Sin(segmentArg * i) * (_radius + 0.01));
                double Y = _y + (Math.Cos(segmentArg * i) * (_radius + 0.01));
                vertices[i].Position = new Microsoft.Xna.Framework.Vector3((float)X, (float)Y, 1.0f);
                vertices[i].Color = new Microsoft.Xna.Framework.Graphics.Color(_color.R, _color.G, _color.B, _color.A);
            }
            //Closing Borderpoint
            vertices[segments + 1].Position = vertices[1].Position;
            // The closing vertex copies the position of rim point 1, so the last fan triangle
            // closes the disc.
            vertices[segments + 1].Color = new Microsoft.Xna.Framework.Graphics.Color(_color.R, _color.G, _color.B, _color.A);

            mGfx.VertexDeclaration = mVertexDecl2D;
            mEffect2D.Begin();
            foreach (EffectPass pass in mEffect2D.CurrentTechnique.Passes)
            {
                pass.Begin();

                //Draw the Texture by using Vertex2Ds in the given manner
                mGfx.DrawUserPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionColor>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleFan, vertices, 0, segments);
                mEffect2D.CommitChanges();
                pass.End();
            }
            mEffect2D.End();

        }

        internal void DrawCircle(Circle2D<float> _circle, ColorHDR _color)
        {
            DrawCircle(_circle.X, _circle.Y, _circle.Radius, _color);
        }

        /// <summary>
        /// Draws a circle outline as a closed line strip. It uses the same segment rule as the
        /// filled circle but with a factor of 4: radius 100 gives 400/10 = 40 segments. Radii below
        /// 1 draw nothing.
        /// </summary>
        internal void DrawCircle(float _x, float _y, float _radius, ColorHDR _color)
        {
            // circles with smaller radius then 1 is not drawn
            if (_radius < 1.0f)
                return;

            // in case the radius is large we want to have a large amount of segmentations
            int segments = (4 * (int)_radius) / (int)Math.Sqrt(_radius);
            // Circle has to have at least 8 segments 
            if (segments < 8)
                segments = 8;

            double segmentArg = (2.0 * Math.PI) / segments;
            // The array holds the rim points 0 to segments-1 plus one extra vertex that repeats
            // point 0. A line strip of `segments` lines needs segments+1 vertices.
            Microsoft.Xna.Framework.Graphics.VertexPositionColor[] vertices = new Microsoft.Xna.Framework.Graphics.VertexPositionColor[segments + 1];
            //Segmentation Points
            for (int i = 0; i < segments; i++)
            {
                float X = _x + (float)(Math.Sin(segmentArg * i) * _radius);
                float Y = _y + (float)(Math.Cos(segmentArg * i) * _radius);
                vertices[i].Position = new Microsoft.Xna.Framework.Vector3((float)X, (float)Y, 1.0f);
                vertices[i].Color = new Microsoft.Xna.Framework.Graphics.Color(_color.R, _color.G, _color.B, _color.A);
            }
            vertices[segments].Position =  vertices[0].Position;
            vertices[segments].Color = new Microsoft.Xna.Framework.Graphics.Color(_color.R, _color.G, _color.B, _color.A);
            

            mGfx.VertexDeclaration = mVertexDecl2D;
            mEffect2D.Begin();
            foreach (EffectPass pass in mEffect2D.CurrentTechnique.Passes)
            {
                pass.Begin();

                //Draw the Texture by using Vertex2Ds in the given manner
                mGfx.DrawUserPrimitives<Microsoft.Xna.Framework.Graphics.VertexPositionColor>(Microsoft.Xna.Framework.Graphics.PrimitiveType.LineStrip, vertices, 0, segments);
                mEffect2D.CommitChanges();
                
                pass.End();
            }
            mEffect2D.End();
        }
        internal void DrawFilledRectangle(Rectangle2D<float> _rect, ColorHDR _color)
        {
            DrawFilledRectangle(_rect.X, _rect.Y, _rect.Width, _rect.Height, _color);
        }

        /// <summary>
        /// The corners are ordered top-left, top-right, bottom-left, bottom-right, so a triangle
        /// strip of 2 triangles covers the full w by h area.
        /// </summary>
        internal void DrawFilledRectangle(float _x, float _y, float _w, float _h, ColorHDR _color)
        {
            VertexPositionColor[] vertices = new VertexPositionColor[4];
            vertices[0].Position = new Vector3((float)_x, (float)_y, 1.0f);
            vertices[0].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[1].Position = new Vector3((float)_x + _w, (float)_y, 1.0f);
            vertices[1].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[2].Position = new Vector3((float)_x, (float)_y + _h, 1.0f);
            vertices[2].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[3].Position = new Vector3((float)_x + _w, (float)_y + _h, 1.0f);
            vertices[3].Color = new Color(_color.R, _color.G, _color.B, _color.A);

            mGfx.VertexDeclaration = mVertexDecl2D;
            mEffect2D.Begin();
            foreach (EffectPass pass in mEffect2D.CurrentTechnique.Passes)
            {
                pass.Begin();

                //Draw the Texture by using Vertex2Ds in the given manner
                mGfx.DrawUserPrimitives<VertexPositionColor>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleStrip, vertices, 0, 2);
                mEffect2D.CommitChanges();
                pass.End();
            }
            mEffect2D.End();
        }

        internal void DrawRectangle(Rectangle2D<float> _rect, ColorHDR _color)
        {
            DrawRectangle(_rect.X, _rect.Y, _rect.Width, _rect.Height, _color);
        }

        /// <summary>
        /// The outline is inset by one pixel on the right and bottom, so it lies on the last pixels
        /// inside the area. For x=10 and w=20, the vertical edges are drawn at columns 10 and 29.
        /// </summary>
        internal void DrawRectangle(float _x, float _y, float _w, float _h, ColorHDR _color)
        {
            // Five vertices, the last repeating the first, form a closed line strip of 4 lines.
            VertexPositionColor[] vertices = new VertexPositionColor[5];
            vertices[0].Position = new Vector3((float)_x, (float)_y, 1.0f);
            vertices[0].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[1].Position = new Vector3((float)_x + _w - 1, (float)_y, 1.0f);
            vertices[1].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[2].Position = new Vector3((float)_x + _w - 1, (float)_y + _h - 1, 1.0f);
            vertices[2].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[3].Position = new Vector3((float)_x, (float)_y + _h - 1, 1.0f);
            vertices[3].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[4].Position = new Vector3((float)_x, (float)_y, 1.0f);
            vertices[4].Color = new Color(_color.R, _color.G, _color.B, _color.A);
			mGfx.VertexDeclaration = mVertexDecl2D;
			mEffect2D.Begin();
			foreach(EffectPass pass in mEffect2D.CurrentTechnique.Passes)
			{
				pass.Begin();
		
				//Draw the Texture by using Vertex2Ds in the given manner
				mGfx.DrawUserPrimitives<VertexPositionColor>(Microsoft.Xna.Framework.Graphics.PrimitiveType.LineStrip, vertices, 0, 4);
				mEffect2D.CommitChanges();
    			pass.End();
			}
			mEffect2D.End();
        }

        public void DrawFilledTriangle(float _x1, float _y1, float _x2, float _y2, float _x3, float _y3, ColorHDR _color)
        {
			VertexPositionColor[] vertices = new VertexPositionColor[3];
            // The points are stored in the order second, first, third, which reverses the winding
            // of the triangle relative to the argument order.
            vertices[1].Position = new Vector3((float)_x1, (float)_y1, 1.0f);
            vertices[1].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[0].Position = new Vector3((float)_x2, (float)_y2, 1.0f);
            vertices[0].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[2].Position = new Vector3((float)_x3, (float)_y3, 1.0f);
            vertices[2].Color = new Color(_color.R, _color.G, _color.B, _color.A);
			mGfx.VertexDeclaration = mVertexDecl2D;
			mEffect2D.Begin();
			foreach(EffectPass pass in mEffect2D.CurrentTechnique.Passes)
			{
				pass.Begin();
		
				//Draw the Texture by using Vertex2Ds in the given manner
				mGfx.DrawUserPrimitives<VertexPositionColor>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleList, vertices, 0, 1);
				mEffect2D.CommitChanges();
    		    pass.End();
			}
			mEffect2D.End();
        }

        internal void DrawLine(Position2D<float> _p1, Position2D<float> _p2, ColorHDR _color)
        {
            DrawLine(_p1.X, _p1.Y, _p2.X, _p2.Y, _color);
        }

        /// <summary>
        /// A single line segment from a two-vertex line list.
        /// </summary>
        internal void DrawLine(float _x1, float _y1, float _x2, float _y2, ColorHDR _color)
        {
            VertexPositionColor[] vertices = new VertexPositionColor[2];
            vertices[0].Position = new Vector3((float)_x1, (float)_y1, 1.0f);
            vertices[0].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[1].Position = new Vector3((float)_x2, (float)_y2, 1.0f);
            vertices[1].Color = new Color(_color.R, _color.G, _color.B, _color.A);
			mGfx.VertexDeclaration = mVertexDecl2D;
			mEffect2D.Begin();
			foreach(EffectPass pass in mEffect2D.CurrentTechnique.Passes)
			{
				pass.Begin();
		
				//Draw the Texture by using Vertex2Ds in the given manner
				mGfx.DrawUserPrimitives<VertexPositionColor>(Microsoft.Xna.Framework.Graphics.PrimitiveType.LineList, vertices, 0, 1);
				mEffect2D.CommitChanges();
    			pass.End();
			}
			mEffect2D.End();
        }

        internal void DrawPoint(Position2D<float> _pos, Phase.NET.Modules.ColorHDR _color)
        {
            DrawPoint(_pos.X, _pos.Y, _color);
        }

        /// <summary>
        /// A single vertex drawn as a point list.
        /// </summary>
        internal void DrawPoint(float _x, float _y, ColorHDR _color)
        {
            VertexPositionColor[] vertices = new VertexPositionColor[1];
            vertices[0].Position = new Vector3((float)_x, (float)_y, 1.0f);
            vertices[0].Color = new Color(_color.R, _color.G, _color.B, _color.A);
			mGfx.VertexDeclaration = mVertexDecl2D;
			mEffect2D.Begin();
			foreach(EffectPass pass in mEffect2D.CurrentTechnique.Passes)
			{
				pass.Begin();
		
				//Draw the Texture by using Vertex2Ds in the given manner
				mGfx.DrawUserPrimitives<VertexPositionColor>(Microsoft.Xna.Framework.Graphics.PrimitiveType.PointList, vertices, 0, 1);
				mEffect2D.CommitChanges();
    			pass.End();
			}
			mEffect2D.End();
        }

        /// <summary>
        /// Draws the _srect area of a bitmap into the _drect quad, tinted by _color, and rotated by
        /// _rotation radians about the centre of _drect. Textureless bitmaps draw nothing. A bitmap
        /// created before the last device reset is rebuilt first.
        /// </summary>
        internal void DrawSprite(Bitmap2D _spr, Rectangle2D<float> _srect, Rectangle2D<float> _drect, ColorHDR _color, float _rotation)
        {
            if (_spr.Texture == null)
                return;

            if (_spr.ResetCounter != ResetCounter)
                _spr.Reset(this);

            // Corner order is top-left, top-right, bottom-left, bottom-right, matching the
            // triangle strip and texture coordinates below.
            Position2D<float>[] transPs = new Position2D<float>[4];

            // Without rotation, the corners come straight from the destination rectangle.
            if (_rotation == 0.0f)
            {
                transPs[0] = _drect.Position;
                transPs[1] = new Position2D<float>(_drect.X + _drect.Width, _drect.Y);
                transPs[2] = new Position2D<float>(_drect.X, _drect.Y + _drect.Height);
                transPs[3] = new Position2D<float>(_drect.X + _drect.Width, _drect.Y + _drect.Height);
            }
            else
            {
                // x and y are the offset from the rectangle centre to its top-left corner, i.e.
                // -w/2 and -h/2.
                float x = _drect.X - (_drect.X + _drect.Width / 2.0f);
                float y = _drect.Y - (_drect.Y + _drect.Height / 2.0f);

                float sinT = (float)Math.Sin(_rotation);
                float cosT = (float)Math.Cos(_rotation);

                float x1 = y * sinT;
                float x2 = x * cosT;
                float x3 = x * sinT;
                float x4 = y * cosT;
                float y1 = -x2;
                float y2 = -x3;
                float y3 = -x1;
                float y4 = -x4;

                // Each corner is the centre plus a rotated corner offset (ox,oy), giving (ox*cos +
                // oy*sin, oy*cos - ox*sin). At rotation 0 this reduces to the unrotated corners.
                // At pi/2 the top-left corner moves to centre + (-h/2, +w/2).
                transPs[0] = new Position2D<float>(_drect.X + x2 + x1 - x, _drect.Y + x4 - x3 - y);
                transPs[1] = new Position2D<float>(_drect.X + y1 + x1 - x, _drect.Y + x4 - y2 - y);
                transPs[2] = new Position2D<float>(_drect.X + x2 + y3 - x, _drect.Y + y4 - x3 - y);
                transPs[3] = new Position2D<float>(_drect.X + y1 + y3 - x, _drect.Y + y4 - y2 - y);
            }
            VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[4];
            // Reciprocal texture size, used to turn pixel coordinates into 0..1 texture
            // coordinates. The +0.5 in each coordinate shifts to texel centres, as Direct3D 9
            // sampling expects. For a 256-pixel-wide bitmap with _srect.X = 32, u = 32.5/256.
            float xl = 1.0f / _spr.Width;
            float yl = 1.0f / _spr.Height;
            vertices[0].Position = new Vector3(transPs[0].X, transPs[0].Y, 1.0f);
            vertices[0].TextureCoordinate = new Vector2(xl * (_srect.X + 0.5f), yl * (_srect.Y + 0.5f));
            vertices[0].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[1].Position = new Vector3(transPs[1].X, transPs[1].Y, 1.0f);
            vertices[1].TextureCoordinate = new Vector2(xl * (_srect.X + _srect.Width + 0.5f), yl * (_srect.Y + 0.5f));
            vertices[1].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[2].Position = new Vector3(transPs[2].X, transPs[2].Y, 1.0f);
            vertices[2].TextureCoordinate = new Vector2(xl * (_srect.X + 0.5f), yl * (_srect.Y + _srect.Height + 0.5f));
            vertices[2].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[3].Position = new Vector3(transPs[3].X, transPs[3].Y, 1.0f);
            vertices[3].TextureCoordinate = new Vector2(xl * (_srect.X + _srect.Width + 0.5f), yl * (_srect.Y + _srect.Height + 0.5f));
            vertices[3].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            
            // The texture must be bound before Begin so that the effect picks it up for the pass.
            mEffectSprite.Parameters["SpriteTexture"].SetValue(_spr.Texture);
            mGfx.VertexDeclaration = mVertexDeclSpriteFont;

            mEffectSprite.Begin();
            // Clamp addressing keeps edge samples from wrapping to the opposite side of the
            // texture. It is set after Begin, so that it is in place when the passes are drawn.
            mEffectSprite.GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Clamp;
            mEffectSprite.GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Clamp;
            foreach (EffectPass pass in mEffectSprite.CurrentTechnique.Passes)
            {
                pass.Begin();

                //Draw the Texture by using Vertex2Ds in the given manner
                mGfx.DrawUserPrimitives<VertexPositionColorTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleStrip, vertices, 0, 2);
                mEffectSprite.CommitChanges();
                pass.End();
            }
            mEffectSprite.End();

        }
        /// <summary>   Draw indexed images from a picture. </summary>
        /// <param name="_spr">     The sprite. </param>
        /// <param name="_srect">   The rectangle in the source bitmap (typically be one letter). </param>
        /// <param name="_drect">   The destination rectangle (position and size on the screen). </param>
        /// <param name="_chan">    The draw channel. </param>
        internal void DrawFont(Bitmap2D _spr, Rectangle2D<float> _srect, Rectangle2D<float> _drect, ColorHDR _color, int _chan, Phase.NET.Modules.ColorHDR _outline)
        {
            // Draws one glyph quad from a packed font bitmap. _chan picks the shader technique,
            // _color tints the glyph and _outline gives the border colour. There is no rotation. A
            // textureless bitmap or a channel outside 0 to 4 draws nothing.
            if (_spr.Texture == null)
                return;

            // The bitmap's reset counter is checked before the channel, so a stale bitmap is
            // rebuilt even if the channel is invalid.
            if (_spr.ResetCounter != ResetCounter)
                _spr.Reset(this);

            if (_chan < 0 || _chan > 4)
                return;

            VertexPositionColorTexture[] vertices = new VertexPositionColorTexture[4];
            float xl = 1.0f / _spr.Width;
            float yl = 1.0f / _spr.Height;
            vertices[0].Position = new Vector3((float)_drect.X, (float)_drect.Y, 1.0f);
            vertices[0].TextureCoordinate = new Vector2(xl * (_srect.X + 0.5f), yl * (_srect.Y + 0.5f));
            vertices[0].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[1].Position = new Vector3((float)_drect.X + _drect.Width, (float)_drect.Y, 1.0f);
            vertices[1].TextureCoordinate = new Vector2(xl * (_srect.X + _srect.Width + 0.5f), yl * (_srect.Y + 0.5f));
            vertices[1].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[2].Position = new Vector3((float)_drect.X, (float)_drect.Y + _drect.Height, 1.0f);
            vertices[2].TextureCoordinate = new Vector2(xl * (_srect.X + 0.5f), yl * (_srect.Y + _srect.Height + 0.5f));
            vertices[2].Color = new Color(_color.R, _color.G, _color.B, _color.A);
            vertices[3].Position = new Vector3((float)_drect.X + _drect.Width, (float)_drect.Y + _drect.Height, 1.0f);
            vertices[3].TextureCoordinate = new Vector2(xl * (_srect.X + _srect.Width + 0.5f), yl * (_srect.Y + _srect.Height + 0.5f));
            vertices[3].Color = new Color(_color.R, _color.G, _color.B, _color.A);

            // The technique is chosen per call; it is the only setting in mEffectFont that differs
            // from one glyph to the next.
            mEffectFont.CurrentTechnique = mEffectFont.Techniques[mChannelNames[_chan]];
            mEffectFont.Parameters["FontTexture"].SetValue(_spr.Texture);

            // border color
            Microsoft.Xna.Framework.Vector4 col = new Microsoft.Xna.Framework.Vector4(_outline.R, _outline.G, _outline.B, 1.0f);
            mEffectFont.Parameters["Border"].SetValue(col);

            // The border colour passed above has its alpha forced to 1.0; only the RGB values of
            // _outline are used.
            mGfx.VertexDeclaration = mVertexDeclSpriteFont;

            mEffectFont.Begin();
            // Clamp addressing is set through the device shared by the effects, as in DrawSprite.
            mEffectSprite.GraphicsDevice.SamplerStates[0].AddressU = TextureAddressMode.Clamp;
            mEffectSprite.GraphicsDevice.SamplerStates[0].AddressV = TextureAddressMode.Clamp;
            foreach (EffectPass pass in mEffectFont.CurrentTechnique.Passes)
            {

                pass.Begin();

                //Draw the Texture by using Vertex2Ds in the given manner
                mGfx.DrawUserPrimitives<VertexPositionColorTexture>(Microsoft.Xna.Framework.Graphics.PrimitiveType.TriangleStrip, vertices, 0, 2);
                mEffectFont.CommitChanges();
                pass.End();

            }
            mEffectFont.End();

        }

        /// <summary>
        /// Returns null instead of a bitmap whose texture failed to load, so callers can test the
        /// result.
        /// </summary>
        public override IBitmap2D CreateBitmap(string _filename)
        {
            Bitmap2D bmp = new Bitmap2D(this, _filename);
            if (bmp.Texture == null)
                return null;
            else
                return bmp;
        }

        /// <summary>
        /// The off-screen bitmap is returned as created, with no check on its texture.
        /// </summary>
        public override IDrawableBitmap2D CreateDrawableBitmap(int _width, int _height)
        {
            DrawableBitmap2D bmp = new DrawableBitmap2D(this, _width, _height);
            return bmp;
        }

        /// <summary>
        /// Saves the current back buffer as a PNG file. It reads the back buffer into a
        /// colour-format texture of the same size, then writes it to _targetFile.
        /// </summary>
        public override void ScreenShot(string _targetFile)
        {
            var w = mGfx.PresentationParameters.BackBufferWidth;
            var h = mGfx.PresentationParameters.BackBufferHeight;
            using (ResolveTexture2D resolved = new ResolveTexture2D(mGfx, w, h, 1, SurfaceFormat.Color))
            {
                mGfx.ResolveBackBuffer(resolved);
                // One Color per back-buffer pixel, in row order.
                var Data = new Color[w * h];
                resolved.GetData(Data);
                // Every pixel's alpha is set to 255, so the PNG has no transparent areas even
                // where the frame was cleared to a transparent colour.
                int i = 0;
                foreach (Color p in Data)
                    Data[i++] = new Color(p.R, p.G, p.B, 255); //make fully opaque

                // The opaque pixels are written back into the texture, because Save writes the
                // texture contents.
                resolved.SetData(Data);
                resolved.Save(_targetFile, ImageFileFormat.Png);
            }
        }
	}// class GfxSys
}//namespace TELNEREX.Core
