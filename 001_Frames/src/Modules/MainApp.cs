/*
 * Runs the game client from start to exit. Run reads command-line switches, calls Startup to build
 * the window, engine, input scheme, basic systems and GUI, then calls Process once per frame. Exit
 * and Restart only set a run state, which the loop checks after each frame. A restart tears
 * everything down with Shutdown and starts again in the engine's current fullscreen mode. Shutdown
 * saves settings and releases each part only if it was created, so it also works after a failed
 * startup.
 */
using System;
using System.Drawing;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using GameClient.Properties;
using GameClient.Windows;
using GameClient.Frames;
using Phase.NET.Base;
using Phase.NET.Common;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.main;
using ObneZa.Input;
using ObneZa.FxSystem;
using VisualSystemXNA2D;
using VisualSystemXNA2D.Core;
using ObneZa.AdvSys;
using Phase.NET.GUI.Helper;

namespace GameClient.Modules
{
	// MainApp
	// ====================================================================
	public class MainApp
	{
		private const bool START_FULLSCREEN = false;
		private const bool SCALE_SCREEN = false;
		private const string START_EPISODE = "101";

		/// <summary>
		/// Drives the loops in Run: Process repeats while Running, and Exit or Restart take effect
		/// only after the current frame ends.
		/// </summary>
		private enum RunState {
			Running,
			Restart,	// will cause the app to shutdown and reinitialize
			Shutdown	// will cause the app to shutdown and exit the run loop
		}

		// Private Attributes
		private string[] mArgs;
		private CMVersionHeader mVersion;
		private RunState mRunState;
		private MainWindow mWindow;
		private ClientStateManager mStateMgr;
		private EventQueue mEventQ;
		private EngineXNA mEngine;
		private BasicSystem mBasicSystem;

		private BLLogLevel mLogLevel = BLLogLevel.Debug;
		private ListBox mLogList;

		private HttpWebRequest mKeyHttpWebRequest = null;


		// Public Properties
		public CMVersionHeader Version {
			get { return mVersion; }
		}

		public EventQueue EventQ {
			get { return mEventQ; }
		}

		public MainWindow Win {
			get { return mWindow; }
		}

		public EngineXNA Engine {
			get { return mEngine; }
		}

		public BasicSystem BasicSystem {
			get { return mBasicSystem; }
			set { mBasicSystem = value; }
		}

		// Methods

		// Constructors
		public MainApp( string[] _args, CMVersionHeader _version ) {
			this.mArgs = _args;
			this.mVersion = _version;
			this.mRunState = RunState.Running;
			this.mWindow = null;
			this.mStateMgr = null;
			this.mEventQ = null;
			this.mEngine = null;
		}
		
		// Run
		public int Run() {
			GfxFactoryXNA2D.Initialize();
			AdvSysFactoryXNA2D.Initialize();
			VisualFactoryXNA2D.Initialize();

			// These defaults can be overridden by the switches below, which are applied in order,
			// so "-fullscreen -windowed" ends windowed; unknown arguments are ignored.
			ClientState iStartState = ClientState.Intro;
			bool iStartFullscreen = START_FULLSCREEN;
			bool iShowLog = false;
			bool iScale = SCALE_SCREEN;

			foreach( string iParam in mArgs ) {
				switch( iParam ) {
				case "-nointro":
					iStartState = ClientState.Menu;
					break;
				case "-fullscreen":
					iStartFullscreen = true;
					break;
				case "-scale":
					iScale = true;
					break;
				case "-windowed":
					iStartFullscreen = false;
					break;
				}
			}


			// A failed first startup still calls Shutdown, so a partly created window, engine or
			// log is released before returning exit code 1.
			if( !Startup( START_EPISODE, iStartFullscreen, iShowLog, iScale ) ) {
				Shutdown();
				return 1;
			}

			Version iAssemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			BLLog.Plain( "Version: {0}", iAssemblyVersion.ToString() );
			// The state manager exists only after Startup, so the first state switch must come
			// after it.
			this.mStateMgr.SwitchState( iStartState );

			// loop until done
			while( mRunState != RunState.Shutdown ) {
				while( mRunState == RunState.Running )
					Process();
				// The fullscreen flag is read before Shutdown discards the engine, so the new
				// window keeps the mode in use; a failed restart returns code 2.
				if( mRunState == RunState.Restart ) {
					bool iWasFullscreen = mEngine.IsFullScreen;
					Shutdown();
					if( !Startup( START_EPISODE, iWasFullscreen, iShowLog, iScale ) ) {
						Shutdown();
						return 2;
					}
					mRunState = RunState.Running;
				}
			}

			Shutdown();

			return 0;
		}

		private bool CK() {
			return true;
		}

		public void Exit() {
			this.mRunState = RunState.Shutdown;
		}

		public void Restart() {
			this.mRunState = RunState.Restart;
		}

		/// <summary>
		/// Adds a log line to the log window if it is at or above the chosen level. Calls from
		/// another thread are re-sent through Invoke, because a WinForms control may only be used
		/// on the thread that created it. The list keeps at most 1000 lines by dropping the oldest.
		/// Selecting the last item and then clearing the selection scrolls it into view without
		/// leaving it highlighted.
		/// </summary>
		private void LogEvent( BLLogLevel _lvl, string _log ) {
			if( mLogList.InvokeRequired ) {
				LogHook d = new LogHook( LogEvent );
				mLogList.Invoke( d, _lvl, _log );
			} else {
				if( _lvl >= mLogLevel ) {
					mLogList.Items.Add( _log );
					if( mLogList.Items.Count > 1000 )
						mLogList.Items.RemoveAt( 0 );
					mLogList.SelectedIndex = mLogList.Items.Count - 1;
					mLogList.ClearSelected();
				}
			}
		}

		// Startup
		private bool Startup( string _episode_name, bool _fullScreen, bool _showLog, bool _scale ) {
			Settings iSettings = new Settings();

			// init timer, maintimer
			Baselib.Time_InitStandard();

			// init logging
			Baselib.Log_InitStandardLogfile( "logfile.txt" );
			Baselib.MasterTimer.Start();

			// load saved configuration
			AdvSysSettingData.LoadXMLConfigFile( System.IO.Path.Combine( Environment.GetFolderPath( System.Environment.SpecialFolder.Personal ), BasicSystem.DATA_FOLDER, "settings.xml" ) );

			// The switches can only turn fullscreen or scaling on; when false, the saved value
			// stays.
			if( _fullScreen ) {
				AdvSysSettingData.Fullscreen = _fullScreen;
			}
			if( _scale ) {
				AdvSysSettingData.Scaling = _scale;
			}

			//Create window
			mWindow = new MainWindow( this );
			mWindow.Show();

			// The log window is placed just below the game window, at the same width, and fills
			// the space down to the bottom of the primary screen's working area.
			if( _showLog && !AdvSysSettingData.Fullscreen ) {
				Form iLogWindow = new Form();
				iLogWindow.Width = mWindow.Width;
				iLogWindow.Height = Screen.PrimaryScreen.WorkingArea.Bottom - mWindow.Height - mWindow.Location.Y;
				iLogWindow.StartPosition = FormStartPosition.Manual;
				iLogWindow.Location = new Point( 0, mWindow.Height + mWindow.Location.Y );
				iLogWindow.Text = "Warnings & Errors";

				ComboBox levelSelect = new ComboBox();
				foreach( BLLogLevel iLev in Enum.GetValues( typeof(BLLogLevel) ) )
					levelSelect.Items.Add( iLev.ToString() );
				// The selected index is cast straight to BLLogLevel both ways, so the items must
				// stay in Enum.GetValues order.
				levelSelect.SelectedIndex = (int) mLogLevel;
				levelSelect.Location = new System.Drawing.Point( iLogWindow.ClientRectangle.Right - levelSelect.Width - 20, 0 );
				levelSelect.Anchor = ( AnchorStyles.Top | AnchorStyles.Right );
				levelSelect.SelectedIndexChanged += delegate( object sender, EventArgs e ) {
					mLogLevel = (BLLogLevel) levelSelect.SelectedIndex;
				};
				iLogWindow.Controls.Add( levelSelect );

				mLogList = new ListBox();
				mLogList.Size = new System.Drawing.Size( iLogWindow.ClientRectangle.Width, iLogWindow.ClientRectangle.Height );
				mLogList.Anchor = ( AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right );
				iLogWindow.Controls.Add( mLogList );
			
				iLogWindow.Show();
				// The hook is attached only after mLogList exists, so LogEvent never finds it
				// null.
				BLLog.DefaultLogsys.LogHookEvent += LogEvent;
				mWindow.Focus();
			}

			mEventQ = new EventQueue();

			mStateMgr = new ClientStateManager( this );

			// engine init
			mEngine = new EngineXNA( mWindow, null, AdvSysSettingData.Fullscreen );
			// The engine gets the state manager's render callback and the two input handlers
			// below; if it fails, Startup returns false and the caller runs Shutdown.
			if( !mEngine.Init( mStateMgr.Render, HandleInputManagerEvent, PreviewInputManagerEvent, AdvSysSettingData.Fullscreen, AdvSysSettingData.Scaling ) )
				return false;

			// input scheme
			InputScheme iInputScheme = new InputScheme();
			// Default key bindings, all on key release: Ctrl+Q quits, Escape gives the Exit
			// action, and the snapshot key takes a screenshot. HandleInputManagerEvent handles
			// Quit and Screenshot itself and passes Exit to the state manager.
			KeyUpEvent iKUQuit = new KeyUpEvent( KeyCodes.Q, KeyModifiers.Ctrl );
			iInputScheme.DefineAction( iKUQuit, InputAction.Quit, InputSubAction.None );
			KeyUpEvent iKUEsc = new KeyUpEvent( KeyCodes.Escape );
			iInputScheme.DefineAction( iKUEsc, InputAction.Exit, InputSubAction.None );
			KeyUpEvent iKUShotKey = new KeyUpEvent( KeyCodes.P2IO_Snapshot );
			iInputScheme.DefineAction( iKUShotKey, InputAction.Screenshot, InputSubAction.None );

			mEngine.InputMapper.SetDefaultScheme( iInputScheme );


			// INIT BASIC SYSTEMS
			string iEpisodeFolder = iSettings.EPISODE_PATH + "/" + _episode_name;
			// BasicSystem needs the engine's graphics, sound, FX director and GUI manager, so it
			// must start after engine init. The GUI setup needs its resources and fonts, and
			// mStateMgr.Init runs last, once all of these are ready.
			BasicSystem = new BasicSystem();
			BasicSystem.Startup( mWindow, mEngine.Gfx, (ISoundManager) mEngine.SoundMgr, BLLog.DefaultLogsys
							, mEngine.FxDirector, mEngine.GuiMgr );
			mBasicSystem.InitializeDefaultGame( iSettings.DATA_PATH, iSettings.FONT_PATH, iEpisodeFolder, iSettings.FONT_STANDARD, iSettings.FONT_GUI, iSettings.FONT_BIG );

			// init GUI
			IBitmap2D iGuiElementsBG = BasicSystem.ResMan.GetBitmap2D( "RES_GUI_ELEMENTS_1" );
			mEngine.GuiMgr.Renderer = new GUIRenderer( mEngine.Gfx.Screen, iGuiElementsBG );
			mEngine.GuiMgr.DefaultFont = mBasicSystem.TextMgr.MainFont;
			mEngine.GuiMgr.ButtonClickEvent += GuiMgr_ButtonClickEvent;
			mEngine.FxDirector.SetContext( mBasicSystem.VisualContextDefault );
			mEngine.FxDirector.SetResourceManagers( mBasicSystem.ResMan, mBasicSystem.TexidMgr );
			mEngine.FxDirector.Store.Deserialize( iEpisodeFolder + "/effect.xml" );
			mStateMgr.Init();
			return true;
		}

		/// <summary>
		/// Each GUI button click queues the click sound on the FX director.
		/// </summary>
		private void GuiMgr_ButtonClickEvent() {
			FxSound iSnd = new FxSound( 0f, "RES_SOUND_GUI_CLICK", null );
			mEngine.FxDirector.QueueEffect( iSnd, "SoundGuiClick" );
		}

		// Shutdown
		private void Shutdown() {
			// Settings are saved on every shutdown, including restarts and failed startups.
			AdvSysSettingData.SaveXMLConfigFile( System.IO.Path.Combine( Environment.GetFolderPath( System.Environment.SpecialFolder.Personal ), BasicSystem.DATA_FOLDER, "settings.xml" ) );

			if( mEngine != null ) {
				if( mEngine.GuiMgr != null ) {
					mEngine.GuiMgr.ButtonClickEvent -= GuiMgr_ButtonClickEvent;
				}
			}

			// shutdown state manager (its frame still uses the basic systems)
			if( mStateMgr != null ) {
				mStateMgr.Shutdown();
			}

			if( mBasicSystem != null ) {
				mBasicSystem.Shutdown();
			}

			// shutdown engine
			if( mEngine != null ) {
				// The engine goes down after the basic systems that were given its graphics, sound
				// and GUI objects.
				mEngine.Shutdown();
			}
			
			mStateMgr = null;

			if( mEventQ != null ) {
				mEventQ.Clear();
				mEventQ = null;
			}

			// destroy window
			if( mWindow != null && mWindow.IsDisposed == false ) {
				mWindow.Close();
				mWindow.Dispose();
				mWindow = null;
			}

			// close logs
			Baselib.Log_CloseStandardLogfile();

			// destroy timer
			Baselib.Time_RemoveStandard();
		}


		// Process
		private void Process() {
			// frame limiter
			double iLimitMachine = 1.0;
			double iLimitFrames = 1.0 / 60.0;
			// evaluate time passed (unfiltered)
			double iFrameTimeUnfiltered = Baselib.Time_GetUnfiltered();
			// cleanup
			Baselib.Process();

			// Process game state
			double iFrameTime = mBasicSystem.Process();
			// The frame time is capped at one second, so after a long stall the game advances by
			// at most 1.0 s; for example, 3.2 s becomes 1.0.
			if( iFrameTime > iLimitMachine ) iFrameTime = iLimitMachine;

			foreach( EventBase iEvt in mEventQ ) {
				if( ( mEngine == null || !mEngine.HandleEvent( iEvt ) ) )
					mStateMgr.HandleEvent( iEvt );
			}
			mStateMgr.Process( iFrameTime );

			// Call engine to do its processing
			mEngine.Process( iFrameTime );

			// fill event queue
			mEngine.Input.UpdateState();
			// The events filled here are read by the loop above on the next call to Process.
			mEngine.Input.FillEventQueue( mEventQ );
			mWindow.Process();

			// check for quit condition
			if( mWindow.IsDisposed || !mWindow.Visible || mStateMgr.StateID == ClientState.Quit )
				Exit();

			// framelimit
			double iTimeStampUF = Baselib.Time_GetUnfiltered();	// get actual end time of frame
			// The wait loop yields with Sleep(0) until the unfiltered time since the frame began
			// reaches 1/60 s (about 16.7 ms). For example, a 10 ms frame waits about 6.7 ms more.
			iFrameTime = iTimeStampUF - iFrameTimeUnfiltered;	// ...and evalurate actual frametime
			while( iFrameTime < iLimitFrames ) {					// sleep until time passed >= 1/60th of a second
				Thread.Sleep( 0 );
				double iOldTimeStampUF = iTimeStampUF;
				iTimeStampUF = Baselib.Time_GetUnfiltered();
				iFrameTime += ( iTimeStampUF - iOldTimeStampUF );	// evaluate actual duration of sleep...
			}												// ...and add it to frametime
		}

		// InputManager event handler
		private bool PreviewInputManagerEvent( InputAction _action, InputSubAction _subaction, EventBase _event ) {
			// The engine receives the state manager's answer unchanged.
			return mStateMgr.PreviewInputManagerEvent( _action, _subaction, _event );
		}
		private void HandleInputManagerEvent( InputAction _action, InputSubAction _subaction, EventBase _event ) {
			if( _action == InputAction.Quit ) {
				// The Quit state is turned into Exit by the check at the end of Process.
				mStateMgr.SwitchState( ClientState.Quit );
			} else if( _action == InputAction.Screenshot ) {
				this.mBasicSystem.Screenshot();
			} else {
				mStateMgr.HandleInputManagerEvent( _action, _subaction, _event );
			}
		}
	}
}
