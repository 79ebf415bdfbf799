/*
 * Drives story flows in the client. These are the game end with its outro, and the journal, quest
 * log and map screens opened by keys. They also include the guard NPC's dialog, which adds a
 * journal entry, starts a quest and changes the NPC's status icon. This file's NewGame waits for
 * the Running state instead of asserting Intro. ButtonOf looks up the button field on base types
 * as well. Playing lists the tokens of the effects running on the engine's FxDirector, which shows
 * whether the outro music and cutscene are running.
 */
using System;
using System.Linq;
using System.Reflection;
using GameClient.Frames;
using GameClient.Modules;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.comexec;
using ObneZa.FxSystem;
using ObneZa.libfunc;
using ObneZa.Visual2D;
using Phase.NET.GfxBase;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	public class StoryTests {
		// a new game through the main menu, its start cutscene skipped with a key
		static FrameGame NewGame (GameRun _run) {
			_run.Click (_run.TopWindow.FindWidget ("TXTSYSTEM_MENU_NEWGAME"));
			GameRun.Until (() => _run.State == ClientState.Game, "the game");
			// The frame is fetched from the app's private mStateMgr before Space is sent, so the
			// wait can poll its GameState.
			var mgr = (ClientStateManager)typeof (MainApp).GetField ("mStateMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (_run.App);
			var game = (FrameGame)mgr.GetState (ClientState.Game);
			_run.Key (Keys.Space);
			GameRun.Until (() => game.GameState == FrameGame.eGameState.Running, "the game to run");
			return game;
		}

		// the invisible button a 2D visual puts over its object
		static Button ButtonOf (AdvObject _obj) {
			var vis = _obj.GetMainVisual ();
			// Walks from the visual's runtime type up through its base types. GetField does not
			// return a private field declared on a base type when asked on a derived type.
			for (var t = vis.GetType (); t != null; t = t.BaseType) {
				var f = t.GetField ("mButton", BindingFlags.NonPublic | BindingFlags.Instance);
				if (f != null) { return (Button)f.GetValue (vis); }
			}
			// Gives null when no type in the chain declares mButton.
			return null;
		}

		static string Room (AdvWorld _world) {
			// The room is read through GetPosition() on the player's figure.
			return _world.ActualPlayer.Figur.GetPosition ().PositionToken;
		}

		static string[] Playing (GameRun _run) {
			// Reads the engine's FxDirector, not the world's director, so effects started by the
			// client frames are included too.
			var fx = (System.Collections.Generic.List<Effect>)typeof (Director).GetField ("mEffects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (_run.App.Engine.FxDirector);
			return fx.Select (e => e.Token).ToArray ();
		}

		// the episode's end (the reward of the guard's quest) through the world's ShowGameEndSequenceEvent
		static void EndTheGame (GameRun _run, AdvWorld _world) {
			// A use action for "USE_W10_GAME_END" is queued on the world's ComExec through
			// BeginInvoke, which does not wait. The loop then renders frames until the state is
			// Outro.
			_run.App.Win.BeginInvoke ((Action)(() => _world.ComExec.QueueAddObject (new AdvSysComExecCombineActionUse (null, "USE_W10_GAME_END"))));
			GameRun.Until (() => { _run.Frame (); return _run.State == ClientState.Outro; }, "the outro");
		}

		[Fact]
		public void GameEndPlaysTheOutroAndEscGoesBackToTheMenu () {
			using (var run = new GameRun ("-nointro")) {
				EndTheGame (run, NewGame (run).AdvWorld);
				// Both the outro music and the cutscene effect must be running once the state is
				// Outro.
				Assert.Contains ("Music_Outro", Playing (run));
				Assert.Contains ("Cutscene_Demo", Playing (run));
				run.Key (Keys.Escape);
				GameRun.Until (() => run.State == ClientState.Menu, "the menu after Esc");
				// Leaving with Esc must also stop the outro music.
				Assert.DoesNotContain ("Music_Outro", Playing (run));
				NewGame (run);
				Assert.Null (run.TopWindow);	// one menu came back: none stays over the new game
			}
		}

		[Fact]
		public void OutroSkipButtonAndTheCutscenesEndGoBackToTheMenu () {
			using (var run = new GameRun ("-nointro")) {
				EndTheGame (run, NewGame (run).AdvWorld);
				// Single throws unless exactly one "Skip" button exists among all GUI descendants.
				var skip = GameRun.Children (run.App.Engine.GuiMgr.Root).OfType<Button> ().Single (b => b.Text == "Skip");
				run.Click (skip);
				GameRun.Until (() => run.State == ClientState.Menu, "the menu after Skip");

				EndTheGame (run, NewGame (run).AdvWorld);
				// Without a click, frames are rendered until the cutscene ends by itself, with
				// 8000 passed as the limit.
				GameRun.Until (() => { run.Frame (); return run.State == ClientState.Menu; }, "the menu after the cutscene", 8000);
			}
		}

		[Fact]
		public void JournalAndQuestLogKeysOpenAndCloseTheirScreensWithWhatThePlayerHas () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = NewGame (run).AdvWorld;
				run.App.Win.BeginInvoke ((Action)(() => {
					// Plays the dialog with a start command for Q_W10_GUARD, then hides the story
					// player. The two frames after it let the queued work run.
					world.ComExec.PlayStory ("RES_STORY_W10_HELLO", null, new AdvSysComExecObjectStartQuest ("Q_W10_GUARD", null));
					world.AdvSystem.StoryPlayer.Hide ();
				}));
				run.Frame ();
				run.Frame ();
				Assert.Equal (QuestState.Started, world.Quests.GetQuest ("Q_W10_GUARD").State);

				run.Key (Keys.J);
				Window journal = Screen (run);
				Assert.NotNull (journal);
				Assert.Contains ("The guard at the door", Texts (journal));	// the dialog's entry
				Assert.Contains ("Halt! Nobody passes here.", Texts (journal));
				// L, not J, is sent, and the journal must still close.
				run.Key (Keys.L);
				Assert.Null (Screen (run));

				run.Key (Keys.Q);
				Window log = Screen (run);
				Assert.NotNull (log);
				Assert.Contains ("The guard's errand", Texts (log));
				run.Key (Keys.Q);
				Assert.Null (Screen (run));
			}
		}

		[Fact]
		public void MapKeyShowsTheMapWithThePlayersRoomAndClosesIt () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = NewGame (run).AdvWorld;
				run.Key (Keys.M);
				Window map = Screen (run);
				Assert.NotNull (map);
				Assert.Single (GameRun.Children (run.App.Engine.GuiMgr.Root).OfType<Window> (), w => w.Visible);	// one map window
				var images = GameRun.Children (map).OfType<StaticImage> ().ToList ();
				// The first StaticImage is the map picture. The marker must be its only
				// StaticImage child.
				var marker = GameRun.Children (images[0]).OfType<StaticImage> ().Single ();
				Assert.Same (run.App.BasicSystem.ResMan.GetBitmap2D ("RES_UMAP_100_0"), images[0].Image);
				// The marker is centred on X 200. For example, a marker 16 wide must sit at X 192.
				Assert.Equal (200 - marker.Width / 2, marker.Area.X);	// the start room's place on the map
				run.Key (Keys.M);
				Assert.Null (Screen (run));
			}
		}

		// the screen window (the journal's, quest log's and map's windows are not modal)
		static Window Screen (GameRun _run) {
			// Gives null when no window is visible. The tests use this to check that a screen has
			// closed.
			return GameRun.Children (_run.App.Engine.GuiMgr.Root).OfType<Window> ().LastOrDefault (w => w.Visible);
		}

		static string Texts (Widget _w) {
			var items = _w is ListBox ? ((ListBox)_w).Items.Cast<Widget> () : Enumerable.Empty<Widget> ();
			// Recursive: each descendant's text, and each ListBox item's text, is followed by its
			// own subtree's texts, all joined by "|". A label "A" with no children gives "A|".
			return string.Join ("|", GameRun.Children (_w).Concat (items).Select (c => c.Text + "|" + Texts (c)));
		}

		// the picture of the NPC's first status icon
		static object Icon (AdvObject _npc) {
			var line = _npc.Visuals.OfType<VisualTypeObjectStatusIconLine> ().Single ();
			// mStatusSprite is a private array of the status line, and its first entry is used. A
			// null entry makes Icon return null.
			var sprite = ((ISpriteObject[])typeof (VisualTypeObjectStatusIconLine).GetField ("mStatusSprite", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (line))[0];
			return sprite == null ? null : sprite.Bitmap;
		}

		[Fact]
		public void ClickOnTheNPCPlaysItsDialogAndItsEndPutsItInTheJournalAndStartsItsQuest () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = NewGame (run).AdvWorld;
				run.Click (ButtonOf (world.AdvObjectMgr.GetAdvObject ("100_DOOR_1_TO_2")));
				GameRun.Until (() => { run.Frame (); return Room (world) == "100_ROOM_2"; }, "room 2");

				var guard = world.AdvObjectMgr.GetAdvObject ("100_NPC_W10");
				// Before the talk, the guard shows the new-dialog icon.
				Assert.Same (run.App.BasicSystem.ResMan.GetBitmap2D ("RES_ICON_STATUS_DIALOGNEW"), Icon (guard));
				run.Click (ButtonOf (guard));
				var player = world.AdvSystem.StoryPlayer;
				Assert.True (player.IsVisible);
				Assert.Same (run.App.BasicSystem.ResMan.GetBitmap2D ("RES_ICON_STATUS_DIALOGOLD"), Icon (guard));	// in the same room
				Window dialog = run.TopWindow;
				Assert.Equal ("Guard", GameRun.Children (dialog).OfType<Label> ().First ().Text);
				Assert.Equal ("W10_HELLO_1", player.CurrentSentence.ID);
				Button next = GameRun.Children (dialog).OfType<Button> ().First (b => b.Text == "Continue");
				run.Click (next);	// the whole first sentence
				run.Click (next);	// on to the second
				Assert.Equal ("W10_HELLO_2", player.CurrentSentence.ID);
				run.Click (next);
				run.Click (next);	// past the end
				run.Frame ();
				// After the last Continue and one frame, the story player is hidden and no window
				// remains on top.
				Assert.False (player.IsVisible);
				Assert.Null (run.TopWindow);
				Assert.NotNull (world.ActualPlayer.Figur.Journal.GetDialog ("RES_STORY_W10_HELLO"));
				Assert.Equal (QuestState.Started, world.Quests.GetQuest ("Q_W10_GUARD").State);
				// After the dialog, the guard's dialog token points to the waiting dialog.
				Assert.Equal ("RES_STORY_W10_WAIT", ((AdvObjectNPC)guard).Dialog_GetToken ());
				Assert.Same (run.App.BasicSystem.ResMan.GetBitmap2D ("RES_ICON_STATUS_DIALOGNEW"), Icon (guard));	// the quest's in-progress dialog, not yet heard
			}
		}
	}
}
