/*
 * Turns faults met while playing into regression tests. Each test drives a GameRun or an ItemGame
 * through menus, keys and clicks, and reaches private widget fields and timers by reflection with
 * the Own flags. It then asserts the state that had gone wrong. World set-up is shared with
 * CombatGame and SkillGame, so the order of steps (enter the room, take the weapon, then the
 * skill) follows those helpers.
 */
using System;
using System.Linq;
using System.Reflection;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using GameClient.Frames;
using GameClient.Modules;
using ObneZa.Visual2D;
using Phase.NET.GUI;
using VisualSystemXNA2D.Visual;
using Xunit;
using Keyboard = Microsoft.Xna.Framework.Input.Keyboard;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	// faults found playing the game
	public class FaultTests {
		/// <summary>
		/// Private instance members: the reflective field lookups in this class use these flags.
		/// </summary>
		const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;

		// the visible screen window (the journal's, quest log's and map's windows are not modal)
		static Window Screen (GameRun _run) {
			// Takes the last visible window among the root's direct children, or null when none is
			// visible; the open and close checks below depend on that null.
			return GameRun.Children (_run.App.Engine.GuiMgr.Root).OfType<Window> ().LastOrDefault (w => w.Visible);
		}

		[Fact]
		public void EachHudIconOpensItsScreenAndAPickedUpItemPulsesTheSack () {
			using (var g = new ItemGame ()) {
				// Each HUD icon keeps its click target in a private field named mInvisibleButton,
				// looked up on the icon's runtime type.
				Func<VisualTypeObjectFigurIcon, Button> button = _v => (Button)_v.GetType ().GetField ("mInvisibleButton", Own).GetValue (_v);
				var sack = g.Figur.FindDynamicVisualOfType<VisualTypeObjectFigurInventorySackIcon2D> ();
				// The pulse is checked without drawing: the end time starts at 0, and picking up
				// an item must set it above zero.
				var pulseEnd = typeof (VisualTypeObjectFigurIcon).GetField ("mNotificationEndTime", Own);
				Assert.Equal (0f, pulseEnd.GetValue (sack));
				g.PickUp ("100_ITEM_SWORD");
				Assert.True ((float)pulseEnd.GetValue (sack) > 0);

				g.Run.Click (button (sack));
				Assert.True (g.Inventory.IsVisible);
				g.Run.Key (Keys.I);
				foreach (var icon in new VisualTypeObjectFigurIcon[] { g.Figur.FindDynamicVisualOfType<VisualTypeObjectFigurQuestLogIcon2D> (),
					g.Figur.FindDynamicVisualOfType<VisualTypeObjectFigurJournalIcon2D> (), g.Figur.FindDynamicVisualOfType<VisualTypeObjectFigurUmapIcon2D> () }) {
					// Each icon is clicked twice: the first click must show a window and the
					// second must hide it, so Screen is null again before the next icon.
					g.Run.Click (button (icon));
					Assert.NotNull (Screen (g.Run));
					g.Run.Click (button (icon));
					Assert.Null (Screen (g.Run));
				}
			}
		}

		[Fact]
		public void ItemsWithoutATemplatePickedUpAfterTheWeaponAreKept () {
			using (var run = new GameRun ("-nointro")) {
				var world = CombatGame.NewGame (run);
				CombatGame.EnterMonsterRoom (run, world);
				CombatGame.TakeWeapon (run, world);
				// From room 300 the player goes on into room 320 with the weapon already equipped.
				CombatGame.ClickObject (run, world, "320_DOOR_300_TO_320");
				GameRun.Until (() => world.ActualPlayer.Figur.PositionToken == "320_ROOM_1", "room 320");
				run.Frame ();
				CombatGame.ClickObject (run, world, "320_ITEM_XP");
				// The wait ends at exactly 100 experience, which shows the item was taken and
				// applied.
				GameRun.Until (() => world.ActualPlayer.Figur.mExperienceValue == 100, "the experience item's 100");
				// Taking and equipping the skill is the last step; its own waits and asserts
				// decide whether the items picked up after the weapon were kept.
				SkillGame.TakeAndEquipSkill (run, world);
			}
		}

		[Fact]
		public void KeysInTheStartCutsceneDoNotReachTheFigureBeforeItExists () {
			using (var run = new GameRun ("-nointro")) {
				run.Click (run.TopWindow.FindWidget ("TXTSYSTEM_MENU_NEWGAME"));
				GameRun.Until (() => run.State == ClientState.Game, "the game state");
				var mgr = (ClientStateManager)typeof (MainApp).GetField ("mStateMgr", Own).GetValue (run.App);
				var game = (FrameGame)mgr.GetState (ClientState.Game);
				// Each key is pressed while the start cutscene plays and before the player figure
				// exists; a fault here would end the game thread, and GameRun reports that in
				// Dispose.
				foreach (var k in new[] { Keys.I, Keys.J, Keys.L, Keys.M, Keys.Q, Keys.F1, Keys.Tab, Keys.Back }) { run.Key (k); }
				// Each poll waits for frames before reading the game state, so the loop follows
				// the cutscene to its end.
				GameRun.Until (() => { run.Frame (); return game.GameState == FrameGame.eGameState.Running; }, "the cutscene's end");
				run.Key (Keys.I);
				Assert.True (game.AdvWorld.ActualPlayer.Figur.FindDynamicVisualOfType<VisualTypeObjectFigurInventoryScreen2D> ().IsVisible);
			}
		}

		[Fact]
		public void EscClosesTheInventoryOpensTheInGameMenuAndCtrlQQuitsInTheMainMenuAfterTheGame () {
			using (var g = new ItemGame ()) {
				g.Run.Key (Keys.I);
				g.Run.Key (Keys.Escape);
				Assert.False (g.Inventory.IsVisible);
				// After Esc closes the inventory no modal window is left, so the second Esc opens
				// the in-game menu.
				Assert.Null (g.Run.TopWindow);
				g.Run.Key (Keys.Escape);
				g.Run.Click (g.Run.TopWindow.FindWidget ("TXTSYSTEM_MENU_MAINMENU"));
				GameRun.Until (() => g.Run.State == ClientState.Menu, "the main menu");
				// Control is held through the whole Q press, so the game sees Ctrl+Q; End returns
				// the exit code once the game thread stops.
				Keyboard.SetKey (Keys.LeftControl, true);
				g.Run.Key (Keys.Q);
				Keyboard.SetKey (Keys.LeftControl, false);
				Assert.Equal (0, g.Run.End ());
			}
		}

		[Fact]
		public void TheDebugWindowsButtonsSpawnEquipTheSkillAndLevelItUp () {
			using (var run = new GameRun ("-nointro")) {
				var world = SkillGame.EnterSkillRoom (run);
				var figur = world.ActualPlayer.Figur;
				CombatGame.ClickObject (run, world, "320_ITEM_XP");
				var skill = SkillGame.TakeAndEquipSkill (run, world);
				run.Key (Keys.Back);	// the skill goes to the second slot
				// F10 opens the debug window, whose buttons are found below by their text.
				run.Key (Keys.F10);
				// Searches the child buttons of every window on the GUI root; Single throws unless
				// exactly one button has that text.
				Func<string, Button> button = _text => GameRun.Children (run.App.Engine.GuiMgr.Root).OfType<Window> ().SelectMany (GameRun.Children).OfType<Button> ().Single (b => b.Text == _text);
				run.Click (button ("Equip skill"));
				// Equip skill puts the skill back into the primary slot that Backspace moved it
				// out of.
				Assert.Same (skill, figur.mEquipment.GetEquippedSKill (AdvEquipment.SkillAccess.Primary));
				run.Click (button ("Level up"));
				Assert.Equal (1, skill.GetSkillLevel ());
				// Level up spends the experience from the item: the skill reaches level 1 and the
				// experience drops to 0.
				Assert.Equal (0, figur.mExperienceValue);
				Func<bool> spawned = () => world.AdvObjectMgr.GetRoomForToken ("320_ROOM_1").Container.ContainerList.Cast<AdvObject> ().Any (o => o.mTemplateObjectReference != null && o.mTemplateObjectReference.Token == "TMPL_300_MONSTER");
				Assert.False (spawned ());	// its generator is disabled
				run.Click (button ("Spawn now"));
				// Spawn now spawns a monster at once, even though the generator does not spawn on
				// its own.
				Assert.True (spawned ());
				// Closing goes through BeginInvoke, so the window is closed by its own thread; an
				// exit code of 0 shows that the debug buttons left the game running normally.
				run.App.Win.BeginInvoke ((Action)run.App.Win.Close);
				Assert.Equal (0, run.End ());	// the game ran on
			}
		}
	}
}
