/*
 * Holds the engine-wide services (graphics, sound, log, object, resource, text, effect, event and
 * load/save managers) and publishes itself through the static BasicSys. Startup stores the
 * passed-in services, builds the managers in dependency order and bundles them into a
 * VisualManagerContext. InitializeDefaultGame must follow to load the resource index, text tokens,
 * fonts and text-line layout. Process then runs once per frame, and Shutdown releases everything
 * in roughly reverse order of creation.
 */
using System;
using System.Windows.Forms;
using System.IO;

using ObneZa.res;
using ObneZa.libfunc;

using Phase.NET.GfxBase;
using ObneZa.Visual;
using Phase.NET.Modules;
using Phase.NET.Base;
using ObneZa.effect;
using ObneZa.FxSystem;
using ObneZa.Interfaces;

using ObneZa;
using ObneZa.LoadSave;

namespace ObneZa.main
{
	public class BasicSystem
	{
		#region " Singleton"

		/// <summary>
		/// Set in Startup and cleared in Shutdown, so it is null before Startup and after Shutdown.
		/// </summary>
		public static BasicSystem							BasicSys = null;

		#endregion

		/// <summary>
		/// Used both as the folder passed to the load/save manager and as the parent of the
		/// screenshots folder under the user's documents folder.
		/// </summary>
		public static string								DATA_FOLDER = "Ghostmachine Stories";

		private UnifiedGameResourceManager					mResMgr;
		public UnifiedGameResourceManager					ResMan
		{
			get
			{
				return mResMgr;
			}
		}

        private TextIDManager                               mTexid;
        public TextIDManager                                TexidMgr
        {
            get
            {
                return mTexid;
            }
        }

        protected IObjectMgr                                mObjMgr;
        public IObjectMgr                                   ObjMgr
        {
			get
			{
				return mObjMgr;
			}
        }

		protected TextManager                               mTextManager;
        public TextManager                                  TextMgr
        {
            get
            {
                return mTextManager;
            }
        }

		protected TextLineManager							mTxtLineMgr;
		public TextLineManager								TxtLineMgr
		{
			get
			{
				return mTxtLineMgr;
			}
		}

		protected EffectManager								mEffectManager;
		public EffectManager								EffectManager
		{
			get
			{
				return mEffectManager;
			}
		}

        private VisualManagerContext                        mVisManContext;
        /// <summary>
        /// Also writable from outside. Process checks this for null, so setting it to null makes
        /// Process return 0 and skip all updates.
        /// </summary>
        public VisualManagerContext                         VisualContextDefault
        {
            get
            {
                return mVisManContext;
            }
            set
            {
                mVisManContext = value;
            }
        }

        protected EventQueue								mEvents;
        public EventQueue                                   EventQueue
        {
            get
            {
                return mEvents;
            }
        }

        private System.Windows.Forms.Form                   mMainWin;
        public System.Windows.Forms.Form                    MainWin
        {
            get
            {
                return mMainWin;
            }
        }

		private BLLog										mDefaultLog;
		public BLLog										DefaultLog
		{
			get
			{
				return mDefaultLog;
			}
			set
			{
				mDefaultLog = value;
			}
		}

        private IGfxSys                                     mGfxSys;
        public IGfxSys                                      GfxSys
        {
            get
            {
                return mGfxSys;
            }
        }

		private ISoundManager								mSoundManager;
		public ISoundManager								SoundManager
		{
			get
			{
				return mSoundManager;
			}
		}

		private LoadSaveManager								mLoadSaveMgr;
		public LoadSaveManager								LoadSaveMgr
		{
			get
			{
				return mLoadSaveMgr;
			}
		}

		public BasicSystem()
		{
			// hier null damit IGfxSys etc als HLanguage definiert werden kann, dann kann
			// dies waehrend des spiels nur dieselbe Implementation laden
			mMainWin = null;
			mDefaultLog = null;
			mResMgr = null;
			mGfxSys = null;
			mTexid = null;
			mObjMgr = null;
			mTextManager = null;
			mEffectManager = null;
			mEvents = null;
			mLoadSaveMgr = null;
			mSoundManager = null;
		}

		public void Startup(Form _mainwin, IGfxSys _gfxsys, ISoundManager _sndmgr, BLLog _mainlog, Director _director, Object _guimgr)
		{
			// The instance is published first, so code reached during the constructor calls below
			// can already use BasicSys.
			BasicSys = this;
			mMainWin = _mainwin;

			mGfxSys = _gfxsys;
			mSoundManager = _sndmgr;
			mDefaultLog = _mainlog;

			// The object manager is created before the others because the resource-independent
			// managers and the visual context take it.
			mObjMgr = GfxFactory.Instance.CreateObjectMgr(mGfxSys);

			// The text ID manager must exist before the resource manager, whose constructor
			// receives it.
			mTexid = new TextIDManager();

            mResMgr = new UnifiedGameResourceManager(mGfxSys, mTexid, mDefaultLog);

            mTextManager = new TextManager(mGfxSys);

			mTxtLineMgr = new TextLineManager();

			mEffectManager = new EffectManager();

			mEvents = new EventQueue();

			// The context receives every manager created above, so it has to be built after all of
			// them.
			mVisManContext = AdvSysFactory.Instance.CreateVisualManagerContext(
				_gfxsys, _sndmgr, mResMgr, mTexid,
				mTextManager, mObjMgr, mTxtLineMgr,
				mEffectManager, _director, _guimgr);

			// Created last because it receives this instance and may read any of the members
			// already set.
			mLoadSaveMgr = new LoadSaveManager(this);
			mLoadSaveMgr.Init(DATA_FOLDER, "101");
		}

		public void Shutdown()
		{
			// Clearing the context first makes any later Process call return 0 instead of touching
			// managers that are being released.
			mVisManContext = null;

			if (mLoadSaveMgr != null)
			{
				mLoadSaveMgr = null;
			}

			if (mEvents != null)
			{
				mEvents = null;
			}

			// Managers that have a shutdown method are shut down before their reference is
			// dropped. The resource manager goes last, after the text managers that took fonts
			// from it.
			if (mEffectManager != null)
			{
				mEffectManager.ShutDown();
				mEffectManager = null;
			}

			if (mTxtLineMgr != null)
			{
				mTxtLineMgr.Shutdown();
				mTxtLineMgr = null;
			}

            if (mTextManager != null)
            {
                mTextManager.ShutDown();
                mTextManager = null;
            }

			if (mTexid != null)
			{
				mTexid.Shutdown();
				mTexid = null;
			}

			if (mResMgr != null)
			{
				mResMgr.ShutDown();
				mResMgr = null;
			}

			mObjMgr = null;
			mGfxSys = null;

			mMainWin = null;
			mDefaultLog = null;

			BasicSys = null;
		}

		/// <summary>
		/// Returns the frame time used for this update, or 0 before Startup, after Shutdown, or
		/// while no master timer system exists.
		/// </summary>
		public double Process()
		{
			if (mVisManContext == null)
			{
				return 0.0f;
			}

			double ftime = 0.0f;
			if (Phase.NET.Base.Baselib.MasterTimersys != null)
			{
				ftime = Phase.NET.Base.Baselib.MasterTimersys.GetFrameTime();
				// The object manager gets the relative frame time, while the text-line manager
				// gets the absolute master time in milliseconds.
				mObjMgr.Process(ftime);
				mTxtLineMgr.Process(Baselib.MasterTimer.GetTimeMS());

			}

			return ftime;
		}

		/// <summary>
		/// Looks up the bitmap by its resource token and converts the integer position to float. It
		/// registers the sprite with the object manager so Process updates it, then returns it for
		/// further changes.
		/// </summary>
		public ISpriteObject GFX_AddNewSprite(
			string _gfxtoken, int _xpos, int _ypos,
			CollisionObjectTypes _coltype, string _referencetoken, GameLayer _layer)
		{
            ISpriteObject sp = GfxFactory.Instance.CreateSpriteObject();
			sp.SetSprite(mResMgr.GetBitmap2D(_gfxtoken));

			sp.X = (float)_xpos;
			sp.Y = (float)_ypos;
			sp.SetCollisionType(_coltype);
			sp.Reference = _referencetoken;
			sp.Layer = _layer;

			mObjMgr.Add(sp);

			return sp;
		}

		/// <summary>
		/// Writes into Documents/DATA_FOLDER/screenshots and creates the folder when needed. It
		/// picks the first unused number: if screenshot_1.png and screenshot_2.png exist, it writes
		/// screenshot_3.png and returns 3.
		/// </summary>
		public int Screenshot()
		{
			string path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			string filepath = Path.Combine(path, DATA_FOLDER);
			filepath = Path.Combine(filepath, "screenshots");

			int index = 1;

			try
			{
				if (!Directory.Exists(filepath))
				{
					Directory.CreateDirectory(filepath);
				}

				while (File.Exists(filepath + "//screenshot_" + index + ".png"))
				{
					index++;
				}

				mGfxSys.ScreenShot(filepath + "//screenshot_" + index + ".png");
			}
			catch (Exception e)
			{
				// The index reached so far is still returned after an exception, so the return
				// value alone does not show whether the file was written.
				BLLog.DefaultLogsys.LogError("Problem saving screenshot: " + e.Message);
			}

			return index;
		}

		private void IgnoreKey(object sender, KeyEventArgs e)
		{
			// In Windows Forms, setting SuppressKeyPress also marks the event handled and keeps
			// the matching KeyPress event from being raised.
			e.SuppressKeyPress = true;
		}

		private void IgnoreKeyPress(object sender, KeyPressEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// Scans the whole queue without removing anything and returns true if any KEY or MOUSE
		/// event is present. Other event types are ignored, and an empty queue gives false. It must
		/// run after Startup, because the queue is null before it.
		/// </summary>
		public bool CheckForAnyKey()
		{
			// Get Inputevent
			bool anykey = false;
			foreach (EventBase ob in mEvents)
			{
				switch (ob.EventType)
				{
					case EventTypes.KEY:
						anykey = true;
						break;
					case EventTypes.MOUSE:
						anykey = true;
						break;
				}
			}

			return anykey;
		}

		/// <summary>
		/// Requires Startup, since it uses the managers created there. The resource index is read
		/// from _main_path/resmainindex.xml and the text tokens from _episode_path/text.xml.
		/// </summary>
		public void InitializeDefaultGame(string _main_path, string _font_path, string _episode_path,
										  string _res_font_standard, string _res_font_gui, string _res_font_big)
		{
			Baselib.Time_InitStandard();

			mResMgr.StartUp(_main_path, _font_path, _main_path + "/resmainindex.xml");
			mResMgr.DumpRegisterToLog(mDefaultLog);

			mTexid.Startup();
			mTexid.InitFromTokenFile(_episode_path + "/text.xml");

            mTextManager.StartUp(ColorHDR.White);
            mTextManager.InitStandardFont(mResMgr.GetBitmapFont(_res_font_standard));
            mTextManager.SetFont(TextManager.FontType.GUI, mResMgr.GetBitmapFont(_res_font_gui));
            mTextManager.SetFont(TextManager.FontType.BigFont, mResMgr.GetBitmapFont(_res_font_big));
            // Runs after the standard font is initialised and hands TextManager's MainFont to the
            // object manager as its default.
            mObjMgr.SetDefaultFont(mTextManager.MainFont);

            mTextManager.SetFont(TextManager.FontType.Display12, mResMgr.GetBitmapFont("RES_BITMAPFONT_DISPLAY12"));
            mTextManager.SetFont(TextManager.FontType.Display12O, mResMgr.GetBitmapFont("RES_BITMAPFONT_DISPLAY12O"));
            mTextManager.SetFont(TextManager.FontType.Display16, mResMgr.GetBitmapFont("RES_BITMAPFONT_DISPLAY16"));
            mTextManager.SetFont(TextManager.FontType.Display20, mResMgr.GetBitmapFont("RES_BITMAPFONT_DISPLAY20"));
            mTextManager.SetFont(TextManager.FontType.Display20O, mResMgr.GetBitmapFont("RES_BITMAPFONT_DISPLAY20O"));
            mTextManager.SetFont(TextManager.FontType.Display26, mResMgr.GetBitmapFont("RES_BITMAPFONT_DISPLAY26"));
            mTextManager.SetFont(TextManager.FontType.Display26O, mResMgr.GetBitmapFont("RES_BITMAPFONT_DISPLAY26O"));
            mTextManager.SetFont(TextManager.FontType.Display32, mResMgr.GetBitmapFont("RES_BITMAPFONT_DISPLAY32"));
            mTextManager.SetFont(TextManager.FontType.Display32O, mResMgr.GetBitmapFont("RES_BITMAPFONT_DISPLAY32O"));
            mTextManager.SetFont(TextManager.FontType.Script20, mResMgr.GetBitmapFont("RES_BITMAPFONT_SCRIPT20"));
            mTextManager.SetFont(TextManager.FontType.Script26, mResMgr.GetBitmapFont("RES_BITMAPFONT_SCRIPT26"));
            mTextManager.SetFont(TextManager.FontType.Script26O, mResMgr.GetBitmapFont("RES_BITMAPFONT_SCRIPT26O"));
            mTextManager.SetFont(TextManager.FontType.Script32, mResMgr.GetBitmapFont("RES_BITMAPFONT_SCRIPT32"));

			mTxtLineMgr.Init(mObjMgr, Baselib.MasterTimer.GetTimeMS(), 100);
			// The second argument follows the screen height: on a 768-pixel-high screen it is 568.
			mTxtLineMgr.SetScreenMetrics(100, (int)mGfxSys.Screen.Height - 200, 800, 5, 10, 25);
			// Passes the current screen size right away, so the layout matches the screen from the
			// start.
			mTxtLineMgr.ScreenSizeChanged((int)mGfxSys.Screen.Width, (int)mGfxSys.Screen.Height);
		}

		/// <summary>
		/// Shuts down the four managers initialised by InitializeDefaultGame, in reverse order of
		/// their setup, but keeps the instances assigned, unlike Shutdown, which also sets them to
		/// null.
		/// </summary>
		public void RemoveDefaultGame()
		{
			mTxtLineMgr.Shutdown();
            mTextManager.ShutDown();
			mTexid.Shutdown();
			mResMgr.ShutDown();
		}
	}
}
