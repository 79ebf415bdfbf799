/*
 * Runs the real game client inside the test process and drives it the way a user would. GameRun
 * starts MainApp on its own STA background thread after moving the working directory to bin. Every
 * input goes in through the window's BeginInvoke or the keyboard state, and Frame then waits until
 * the game has run two frames. Tests read game state through reflection on private fields, and a
 * GameRun must be disposed so the window closes and the old directory comes back. GameClientTests
 * saves the user's settings file and screenshot list before each test and restores or removes them
 * afterwards, since the tests write both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameClient.Frames;
using GameClient.Modules;
using ObneZa.AdvSys;
using ObneZa.main;
using ObneZa.Interfaces;
using Phase.NET.Common;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;
using Xunit;
using Keyboard = Microsoft.Xna.Framework.Input.Keyboard;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	// The game as Program.Main runs it (its own STA thread, bin/ as the current directory), driven as its window would drive it.
	class GameRun : IDisposable {
		public readonly MainApp App;
		/// <summary>
		/// Stays at -1 until App.Run returns.
		/// </summary>
		public int ExitCode = -1;
		/// <summary>
		/// Any exception thrown by App.Run; it is checked after start-up, in End and in Dispose.
		/// </summary>
		Exception mError;
		readonly Thread mThread;
		readonly string mOldDir;

		public static string Root {
			get {
				var dir = new DirectoryInfo (AppDomain.CurrentDomain.BaseDirectory);
				// Climbs from the test binary's folder to the first folder that holds
				// data/resmainindex.xml.
				while (!File.Exists (Path.Combine (dir.FullName, "data/resmainindex.xml"))) { dir = dir.Parent; }
				return dir.FullName;
			}
		}

		public GameRun (params string[] _args) {
			mOldDir = Directory.GetCurrentDirectory ();
			// The working directory belongs to the whole process; Dispose sets it back to mOldDir.
			Directory.SetCurrentDirectory (Path.Combine (Root, "bin"));
			// Run sets up the process's factories once: start each run afresh
			foreach (var t in new[] { typeof (GfxFactory), typeof (VisualFactory), typeof (AdvSysFactory) }) {
				// Clearing each factory's static instance field makes the next Run create fresh
				// factories instead of reusing the ones from the previous test.
				t.GetField ("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue (null, null);
			}
			App = new MainApp (_args, new CMVersionHeader { Title = "Ghostmachine Armada Stories" });
			mThread = new Thread (() => {
				// The exception is caught into mError rather than left unhandled on this thread,
				// where it would end the whole test process.
				try { ExitCode = App.Run (); } catch (Exception e) { mError = e; }
			});
			// The game's window needs a single-threaded apartment, as Program.Main gives it.
			mThread.SetApartmentState (ApartmentState.STA);
			mThread.IsBackground = true;	// a test that fails before Dispose leaves no game keeping the run alive
			mThread.Start ();
			// Waits up to 20 s for the state manager to report a state or for the thread to die,
			// so a start-up crash fails at the assert below instead of timing out.
			Until (() => State != ClientState.None || !mThread.IsAlive, "the game to start", 20000);
			Assert.Null (mError);
			Frame ();	// the start state's frame is set up
		}

		public ClientState State {
			get {
				var mgr = (ClientStateManager)typeof (MainApp).GetField ("mStateMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (App);
				// Before Run creates the manager the field is null, and None is reported.
				return mgr == null ? ClientState.None : mgr.StateID;
			}
		}

		public static void Until (Func<bool> _cond, string _what, int _ms = 5000) {
			// Polls every 10 ms, at most _ms / 10 times: the default 5000 ms gives 500 polls.
			for (int i = 0; i < _ms / 10 && !_cond (); i++) { Thread.Sleep (10); }
			// The condition is checked once more after the loop, so a condition met during the
			// last sleep still passes.
			Assert.True (_cond (), "timed out waiting for " + _what);
		}

		// a widget that counts the frames the game runs and lets every event pass
		class FrameCounter : Label {
			public int Count;
			public FrameCounter () : base (-10, -10, 1, 1) {}
			/// <summary>
			/// Counts each time the GUI processes the widget, which is once per frame while the
			/// widget is attached.
			/// </summary>
			protected override void Process (float _deltaTime) { Count++; }
			/// <summary>
			/// Returning false passes every event on to the widgets beneath.
			/// </summary>
			protected override bool HandleEvent (EventBase _evt) { return false; }
		}

		// returns when the game has handled what came in before: the window's messages, the keys held, posted events
		public void Frame () {
			// A new counter per call, so counts from earlier calls cannot end this wait.
			var counter = new FrameCounter ();
			bool added = false;
			// The counter is added on the game thread; because it is queued after earlier posts, a
			// count of 2 means a whole frame began after them.
			App.Win.BeginInvoke ((Action)(() => { App.Engine.GuiMgr.Add (counter); added = true; }));
			// a frame that switches the state clears the GUI, the counter with it
			Until (() => counter.Count >= 2 || added && counter.Parent == null || !mThread.IsAlive, "two frames", 20000);
			if (mThread.IsAlive) {
				// Removal runs on the game thread, and the wait for it is capped at 1 s.
				App.Win.BeginInvoke ((Action)(() => App.Engine.GuiMgr.Remove (counter))).AsyncWaitHandle.WaitOne (1000);
			}
		}

		public void Key (Keys _key) {
			// The key stays down across one Frame so the game sees it pressed, and the second
			// Frame lets it see the release, so the press counts once.
			Keyboard.SetKey (_key, true);
			Frame ();
			Keyboard.SetKey (_key, false);
			Frame ();
		}

		public void ClickAt (int _x, int _y) {
			App.Win.BeginInvoke ((Action)(() => {
				// Move, press and release are queued together on the game thread, so the click
				// lands where the pointer was moved.
				App.EventQ.Add (new MouseMoveEvent (_x, _y));
				App.EventQ.Add (new MouseDownEvent (_x, _y, KeyCodes.LBtn));
				App.EventQ.Add (new MouseUpEvent (_x, _y, KeyCodes.LBtn));
			}));
			Frame ();
		}

		public void Click (Widget _w) {
			var a = _w.AbsoluteArea;
			// Clicks the widget's centre: an area at (100, 40) sized 80×20 gives (140, 50).
			ClickAt ((int)(a.X + a.Width / 2), (int)(a.Y + a.Height / 2));
		}

		// the modal window on top (the mouse takes the focus, so GuiMgr.Focused doesn't tell)
		public Window TopWindow {
			get {
				// The manager's private modal stack is read by reflection; its first node is taken
				// as the top, and the cast expects a window there.
				var modals = (LinkedList<Widget>)typeof (GUIManager).GetField ("mModalStack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (App.Engine.GuiMgr);
				return modals.Count == 0 ? null : (Window)modals.First.Value;
			}
		}

		public static IEnumerable<Widget> Children (Widget _w) {
			// Direct children only, read from the widget's private list.
			return (LinkedList<Widget>)typeof (Widget).GetField ("mChildren", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (_w);
		}

		public int End () {
			// Waits up to 5 s for Run to return, then reports any exception it threw.
			Assert.True (mThread.Join (5000), "the game did not end");
			Assert.Null (mError);
			return ExitCode;
		}

		public void Dispose () {
			// Only a running game with a window is closed; the close is posted because the window
			// belongs to the game thread.
			if (mThread.IsAlive && App.Win != null) {
				App.Win.BeginInvoke ((Action)App.Win.Close);
				mThread.Join (5000);
			}
			Directory.SetCurrentDirectory (mOldDir);
			// The check comes after the directory is restored, so a failure here still leaves the
			// working directory as it was.
			Assert.Null (mError);	// the game did not die during the test
		}
	}

	public class GameClientTests : IDisposable {
		/// <summary>
		/// Settings and screenshots live under the game's data folder in the user's personal
		/// folder, the same place real play uses.
		/// </summary>
		static readonly string Folder = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), BasicSystem.DATA_FOLDER);
		static readonly string SettingsFile = Path.Combine (Folder, "settings.xml");
		static readonly string Shots = Path.Combine (Folder, "screenshots");
		readonly string mSavedSettings;
		readonly string[] mOldShots;

		public GameClientTests () {
			// Holds the settings text, or null when there was no file; Dispose writes it back or
			// deletes the file.
			mSavedSettings = File.Exists (SettingsFile) ? File.ReadAllText (SettingsFile) : null;
			// Screenshots present before the test; NewShots reports only the files added since.
			mOldShots = Directory.Exists (Shots) ? Directory.GetFiles (Shots) : new string[0];
		}

		public void Dispose () {
			if (mSavedSettings != null) {
				File.WriteAllText (SettingsFile, mSavedSettings);
			} else {
				File.Delete (SettingsFile);
			}
			// Removes only the screenshots this test added.
			foreach (var shot in NewShots ()) { File.Delete (shot); }
		}

		string[] NewShots () {
			return Directory.Exists (Shots) ? Directory.GetFiles (Shots).Except (mOldShots).ToArray () : new string[0];
		}

		[Fact]
		public void IntroGivesWayToTheMenuOnAKeyAndTheLogSaysWhatStarted () {
			using (var run = new GameRun ()) {
				// Without -nointro the game starts in the Intro state.
				Assert.Equal (ClientState.Intro, run.State);
				run.Key (Keys.Space);
				GameRun.Until (() => run.State == ClientState.Menu, "the menu after a key", 2000);
				run.App.Win.BeginInvoke ((Action)run.App.Win.Close);
				Assert.Equal (0, run.End ());
			}
			// The log is read only after the using block, once the game has ended.
			string log = File.ReadAllText (Path.Combine (GameRun.Root, "bin/logfile.txt"));
			Assert.Contains ("Starting up Resource Manager", log);
			Assert.Contains ("Version:", log);
		}

		[Fact]
		public void EscInTheIntroGoesToTheMenu () {
			using (var run = new GameRun ()) {
				Assert.Equal (ClientState.Intro, run.State);
				run.Key (Keys.Escape);
				GameRun.Until (() => run.State == ClientState.Menu, "the menu after Esc", 2000);
			}
		}

		[Fact]
		public void MainMenuOpensOptionsAndLoadGameAndQuitEndsWithZero () {
			using (var run = new GameRun ("-nointro")) {
				Assert.Equal (ClientState.Menu, run.State);
				Window menu = run.TopWindow;
				run.Click (menu.FindWidget ("TXTSYSTEM_MENU_OPTIONS"));
				// Options opens its own modal window on top of the menu; its scroll bars are the
				// setting sliders.
				Assert.NotSame (menu, run.TopWindow);
				Assert.Contains (GameRun.Children (run.TopWindow), w => w is ScrollBar);
				run.Click (GameRun.Children (run.TopWindow).Last (w => w is Button));	// back
				Assert.Same (menu, run.TopWindow);

				run.Click (menu.FindWidget ("TXTSYSTEM_MENU_LOADGAME"));
				// Load game switches the client state rather than only opening a window; Esc then
				// returns to Menu.
				Assert.Equal (ClientState.LoadGame, run.State);
				run.Key (Keys.Escape);
				GameRun.Until (() => run.State == ClientState.Menu, "the menu after closing the load list");

				run.Click (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_QUIT"));
				Assert.Equal (0, run.End ());
			}
		}

		[Fact]
		public void OptionsChangeTheSettingsAtOnceAndTheyAreSavedAndReadBack () {
			Directory.CreateDirectory (Folder);
			// A known settings file is written before start-up, so the run begins at volume 5,
			// difficulty 0 and both switches off, whatever the user had; the class's Dispose
			// restores the old file.
			File.WriteAllText (SettingsFile, "<config><system><volume value=\"5\" /><fullscreen value=\"False\" /><scale value=\"False\" /><difficulty value=\"0\" /></system></config>");
			using (var run = new GameRun ("-nointro")) {
				Assert.Equal (5, AdvSysSettingData.Volume);
				run.Click (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_OPTIONS"));
				var widgets = GameRun.Children (run.TopWindow).ToList ();
				// Controls are taken in child order: the first slider is volume and the second
				// difficulty, the first button fullscreen and the second scale, as the asserts
				// below expect.
				var sliders = widgets.OfType<ScrollBar> ().ToList ();
				var buttons = widgets.OfType<Button> ().ToList ();
				var vol = sliders[0].AbsoluteArea;
				run.ClickAt ((int)vol.X + 2, (int)(vol.Y + vol.Height / 2));	// its left arrow: one less
				var diff = sliders[1].AbsoluteArea;
				run.ClickAt ((int)(diff.X + diff.Width) - 2, (int)(diff.Y + diff.Height / 2));	// its right arrow: one more
				run.Click (buttons[0]);	// fullscreen on
				run.Click (buttons[1]);	// scale on
				// Volume 5 - 1 = 4 and difficulty 0 + 1 = 1 after the two arrow clicks.
				Assert.Equal (4, AdvSysSettingData.Volume);
				Assert.Equal (1, AdvSysSettingData.Difficulty);
				Assert.True (AdvSysSettingData.Fullscreen);
				Assert.True (AdvSysSettingData.Scaling);

				// Ctrl+Q ends the program and saves the settings
				Keyboard.SetKey (Keys.LeftControl, true);
				run.Key (Keys.Q);
				Keyboard.SetKey (Keys.LeftControl, false);
				Assert.Equal (0, run.End ());
			}
			string saved = File.ReadAllText (SettingsFile);
			Assert.Contains ("<volume value=\"4\" />", saved);
			Assert.Contains ("<difficulty value=\"1\" />", saved);
			Assert.Contains ("<fullscreen value=\"True\" />", saved);
			Assert.Contains ("<scale value=\"True\" />", saved);

			// The statics are changed before the second run, so its asserts prove the values were
			// read back from the file and not left over from the first run.
			AdvSysSettingData.Volume = 9;
			AdvSysSettingData.Difficulty = 2;
			AdvSysSettingData.Fullscreen = false;
			AdvSysSettingData.Scaling = false;
			using (var run = new GameRun ("-nointro")) {
				Assert.Equal (4, AdvSysSettingData.Volume);
				Assert.Equal (1, AdvSysSettingData.Difficulty);
				Assert.True (AdvSysSettingData.Fullscreen);
				Assert.True (AdvSysSettingData.Scaling);

				run.Key (Keys.PrintScreen);
				// PrintScreen must write a new PNG into the screenshots folder.
				GameRun.Until (() => NewShots ().Any (f => f.EndsWith (".png")), "a screenshot");

				// closing the window ends the program and saves the settings too
				File.Delete (SettingsFile);
				run.App.Win.BeginInvoke ((Action)run.App.Win.Close);
				Assert.Equal (0, run.End ());
			}
			Assert.True (File.Exists (SettingsFile));
		}
	}
}
