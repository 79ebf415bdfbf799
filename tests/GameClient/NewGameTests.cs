/*
 * End-to-end xUnit tests that start the game client through GameRun with -nointro and drive it
 * with clicks and key presses. They check results through public state and, by reflection, private
 * fields. NewGame is the shared entry point: it starts a game from the main menu, waits for the
 * Game state, runs one frame, checks for the intro and skips it with Space. UseDoor clicks a
 * door's button and runs frames until the player's room token changes. Changes to lists or the
 * world go through Win.Invoke so they run on the window's thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameClient.Frames;
using GameClient.Modules;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using Phase.NET.GUI;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	public class NewGameTests {
		/// <summary>
		/// The save folder: the user's Personal folder, then the data folder, then "101"; the save
		/// test compares file listings taken from it.
		/// </summary>
		static readonly string Saves = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), global::ObneZa.main.BasicSystem.DATA_FOLDER, "101");

		// a new game through the main menu, its start cutscene skipped by a key
		static FrameGame NewGame (GameRun _run) {
			_run.Click (_run.TopWindow.FindWidget ("TXTSYSTEM_MENU_NEWGAME"));
			GameRun.Until (() => _run.State == ClientState.Game, "the game");
			_run.Frame ();	// the frame that switched the state has set the game up
			var game = (FrameGame)StateOf (_run);
			Assert.Equal (FrameGame.eGameState.Intro, game.GameState);
			_run.Key (Keys.Space);
			return game;
		}

		static ClientStateBase StateOf (GameRun _run) {
			// Reads the private field mStateMgr by reflection, so renaming it breaks these tests
			// only at run time.
			var mgr = (ClientStateManager)typeof (MainApp).GetField ("mStateMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (_run.App);
			return mgr.GetState (ClientState.Game);
		}

		static string Room (AdvWorld _world) {
			return _world.ActualPlayer.Figur.PositionToken;
		}

		// the hit area of a door's 2D visual
		static Button DoorButton (AdvWorld _world, string _door) {
			var door = (AdvObject)_world.AdvObjectMgr.GetObject (_door);
			// Single() throws unless the door has exactly one visual.
			var vis = door.Visuals.Single ();
			return (Button)vis.GetType ().GetField ("mButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (vis);
		}

		static void UseDoor (GameRun _run, AdvWorld _world, string _door, string _toRoom) {
			_run.Click (DoorButton (_world, _door));
			// Until's condition itself calls Frame, because the player reaches the other room only
			// as frames are run.
			GameRun.Until (() => { _run.Frame (); return Room (_world) == _toRoom; }, "the player in " + _toRoom, 10000);
		}

		[Fact]
		public void NewGameStartsInTheFirstRoomAndAKeySkipsTheCutscene () {
			using (var run = new GameRun ("-nointro")) {
				var game = NewGame (run);
				Assert.Equal (FrameGame.eGameState.Running, game.GameState);
				Assert.Equal ("100_ROOM_1_GAMESTART", Room (game.AdvWorld));
			}
		}

		[Fact]
		public void ClickingTheDoorTakesThePlayerToTheOtherRoomAndBack () {
			using (var run = new GameRun ("-nointro")) {
				var world = NewGame (run).AdvWorld;
				UseDoor (run, world, "100_DOOR_1_TO_2", "100_ROOM_2");
				UseDoor (run, world, "100_DOOR_2_TO_1", "100_ROOM_1_GAMESTART");
			}
		}

		static T Field<T> (object _o, string _name) {
			// GetField with NonPublic and Instance finds private fields declared on the runtime
			// type itself, not private fields inherited from a base class.
			return (T)_o.GetType ().GetField (_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue (_o);
		}

		[Fact]
		public void F1AndTheMenuButtonPauseTheWorldInTheIngameMenuWhichResumesOrLeavesForTheMainMenu () {
			using (var run = new GameRun ("-nointro")) {
				var game = NewGame (run);
				run.Key (Keys.F1);
				Assert.Equal (FrameGame.eGameState.Paused, game.GameState);
				Assert.True (run.App.Engine.FxDirector.Paused);
				Assert.IsType<global::ObneZa.FxSystem.FxFullscreenFade> (Field<object> (game, "mPauseEffect"));
				run.Click (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_RESUME"));
				Assert.Equal (FrameGame.eGameState.Running, game.GameState);
				Assert.Null (run.TopWindow);

				var button = Field<ImageButton> (game, "mMenuButton");
				// Checks the menu button's placement, an absolute X of 8.
				Assert.Equal (8f, button.AbsoluteArea.X);
				run.Click (button);
				Assert.Equal (FrameGame.eGameState.Paused, game.GameState);
				run.Click (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_MAINMENU"));
				// A frame is needed before the switch to the Menu state shows in run.State.
				run.Frame ();
				Assert.Equal (ClientState.Menu, run.State);
				Assert.Null (game.AdvWorld);
				Assert.NotNull (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_NEWGAME"));
			}
		}

		// the load/save dialog's slot list and its load/save button
		// (slot -1: the list as it is with no saves, empty)
		static void ChooseSlot (GameRun _run, int _slot) {
			// Relies on the dialog having exactly one ListBox and on its load/save button being
			// the first Button among its children.
			var list = GameRun.Children (_run.TopWindow).OfType<ListBox> ().Single ();
			_run.App.Win.Invoke ((Action)(() => {
				if (_slot < 0) {
					// With the list cleared, the following click has no slot selected.
					list.ClearItems ();
				} else {
					// FindIndex yields -1 when no item holds that slot, which leaves nothing
					// selected.
					list.SelectedIndex = list.Items.FindIndex (i => ((global::ObneZa.LoadSave.SaveGameInfo)i.Tag).SaveGameSlot == _slot);
				}
			}));
			_run.Click (GameRun.Children (_run.TopWindow).OfType<Button> ().First ());
			_run.Frame ();	// a state switched by the click is set up
		}

		[Fact]
		public void SavingWritesTheSlotsFilesAndLoadingItFromTheMainMenuPutsThePlayerBackInTheSavedRoomWithTheSavedInventoryAndExperienceLevel () {
			// Snapshots existing files so that the cleanup below deletes only the files this test
			// wrote; a missing folder counts as empty.
			string[] before = Directory.Exists (Saves) ? Directory.GetFiles (Saves) : new string[0];
			try {
				using (var run = new GameRun ("-nointro")) {
					var world = NewGame (run).AdvWorld;
					UseDoor (run, world, "100_DOOR_1_TO_2", "100_ROOM_2");
					var figur = world.ActualPlayer.Figur;
					run.App.Win.Invoke ((Action)(() => figur.ContainerAdd (world.AdvObjectMgr.GetObject ("100_ITEM_COIN"))));
					run.App.Win.Invoke ((Action)(() => figur.mExperienceLevel.SetLevel (3)));
					// The slot is fetched before saving so that the expected file names are known.
					int slot = run.App.BasicSystem.LoadSaveMgr.GetNextFreeSlot ();
					run.Key (Keys.F1);
					run.Click (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_SAVEGAME"));
					ChooseSlot (run, slot);
					foreach (var part in new[] { "info", "objects", "quests", "journal" }) {
						// D4 pads the slot to four digits, so slot 7 with "info" gives
						// save_0007_info.xml.
						Assert.True (File.Exists (Path.Combine (Saves, string.Format ("save_{0:D4}_{1}.xml", slot, part))), part);
					}
					run.Click (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_MAINMENU"));
					run.Frame ();
					run.Click (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_LOADGAME"));
					run.Frame ();
					ChooseSlot (run, -1);	// no save to load: refused, the list stays
					Assert.Equal (ClientState.LoadGame, run.State);
					// Escape leaves the load dialog; the next click expects the main menu's load
					// button on the top window.
					run.Key (Keys.Escape);
					run.Frame ();
					run.Click (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_LOADGAME"));
					run.Frame ();
					ChooseSlot (run, slot);
					Assert.Equal (ClientState.Game, run.State);
					var game = (FrameGame)StateOf (run);
					Assert.Equal (FrameGame.eGameState.Running, game.GameState);
					Assert.Equal ("100_ROOM_2", Room (game.AdvWorld));
					Assert.Equal (new[] { "100_ITEM_COIN" }, game.AdvWorld.ActualPlayer.Figur.Container.ContainerList.OfType<AdvObjectItem> ().Select (o => o.Token));
					// Checks that the level set through SetLevel(3) before saving has come back
					// after loading.
					Assert.Equal (3, game.AdvWorld.ActualPlayer.Figur.mExperienceLevel.Level.Value);
				}
			} finally {
				foreach (var f in Directory.GetFiles (Saves).Except (before)) { File.Delete (f); }
			}
		}

		[Fact]
		public void F10TogglesTheDebugWindowWhichEscHidesAndF2RebuildsTheRoomsVisuals () {
			using (var run = new GameRun ("-nointro")) {
				var game = NewGame (run);
				var debug = Field<global::GameClient.Modules.DebugFunctions> (game, "mDebugSys");
				run.Key (Keys.F10);
				Assert.True (debug.IsVisible);
				// The info label begins with the room token and a newline, followed by the
				// position.
				Assert.StartsWith ("Room: 100_ROOM_1_GAMESTART\nPosition: ", Field<Label> (debug, "mInfo").Text);
				run.Key (Keys.F10);
				Assert.False (debug.IsVisible);
				run.Key (Keys.F10);
				// Reopens the debug window so that Escape can be checked on it.
				run.Key (Keys.Escape);
				Assert.False (debug.IsVisible);
				Assert.Null (run.TopWindow);	// the cancel went to the debug window only

				var oldButton = DoorButton (game.AdvWorld, "100_DOOR_1_TO_2");
				run.Key (Keys.F2);
				// The F2 rebuild detaches the old button and creates a new one; the UseDoor call
				// below then shows that the new button still works.
				Assert.Null (oldButton.Parent);
				Assert.NotSame (oldButton, DoorButton (game.AdvWorld, "100_DOOR_1_TO_2"));
				UseDoor (run, game.AdvWorld, "100_DOOR_1_TO_2", "100_ROOM_2");
			}
		}
	}
}
