/*
 * Drives the running game from the test thread to fight in the monster room. CombatGame starts a
 * new game through the main menu and reads the game frame's world through a private field of the
 * app. It also finds the hidden GUI button that an object's visual lays over it, so a test can
 * click the object the way the mouse would. The tests chain NewGame, EnterMonsterRoom and
 * TakeWeapon in that order, because each step relies on the room or equipment the step before it
 * reached, and they poll the world with GameRun.Until until the expected change shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameClient.Frames;
using GameClient.Modules;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.Visual;
using Phase.NET.GUI;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	// a new game started through the main menu, and the clicks on the 2D visuals of its world's objects
	static class CombatGame {
		/// <summary>
		/// Returns the world only after the Game state is reached and the cutscene-skipping key has
		/// been handled, so callers can click room objects at once.
		/// </summary>
		public static AdvWorld NewGame (GameRun _run) {
			_run.Click (_run.TopWindow.FindWidget ("TXTSYSTEM_MENU_NEWGAME"));
			GameRun.Until (() => _run.State == ClientState.Game, "the game state");
			_run.Key (Keys.Space);	// skips the new-game cutscene
			_run.Frame ();
			// The state manager is a private field of the app, so it is read by reflection; if the
			// field name stops matching, this line throws.
			var mgr = (ClientStateManager)typeof (MainApp).GetField ("mStateMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (_run.App);
			var frame = (FrameGame)mgr.GetState (ClientState.Game);
			return frame.AdvWorld;
		}

		// the invisible button the object's 2D visual lays over it
		public static Button ButtonOf (AdvObject _obj) {
			// The visuals list is private, so it is read by reflection; each visual's own fields
			// are then searched for the button.
			var visuals = (IEnumerable<VisualTypeObject>)typeof (AdvObject).GetField ("mVisuals", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (_obj);
			foreach (var vis in visuals) {
				// GetFields with DeclaredOnly returns only the fields declared on that exact type,
				// so the loop climbs through every base type to reach buttons kept in a base
				// class.
				for (var t = vis.GetType (); t != null; t = t.BaseType) {
					foreach (var f in t.GetFields (BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)) {
						var b = f.GetValue (vis) as Button;
						// Only a button whose Tag is this object counts, so a visual holding
						// buttons for other purposes is not mistaken for the object's own.
						if (b != null && b.Tag == _obj) { return b; }
					}
				}
			}
			// Null when no visual holds such a button; ClickObject passes that on to Click, which
			// reads the widget's area.
			return null;
		}

		public static void ClickObject (GameRun _run, AdvWorld _world, string _token) {
			AdvObject obj = null;
			// The lookup runs through the window's Invoke, so the object manager is read by the
			// thread that owns the window, and obj is set before the assert below.
			_run.App.Win.Invoke ((Action)(() => obj = _world.AdvObjectMgr.GetAdvObject (_token)));
			Assert.NotNull (obj);
			_run.Click (ButtonOf (obj));
			// Click already waits for frames; this extra frame gives the game another round to act
			// on the click.
			_run.Frame ();
		}

		// through the doors into room 300_ROOM_1
		public static void EnterMonsterRoom (GameRun _run, AdvWorld _world) {
			ClickObject (_run, _world, "100_DOOR_1_TO_2");
			// The position token changes once the walk through the door ends; the frame after it
			// lets the new room's visuals be set up before the next door's button is looked up.
			GameRun.Until (() => _world.ActualPlayer.Figur.PositionToken == "100_ROOM_2", "room 2");
			_run.Frame ();
			ClickObject (_run, _world, "300_DOOR_2_TO_300");
			GameRun.Until (() => _world.ActualPlayer.Figur.PositionToken == "300_ROOM_1", "room 300");
			_run.Frame ();
		}

		public static void TakeWeapon (GameRun _run, AdvWorld _world) {
			ClickObject (_run, _world, "300_WEAPON_1");
			// The wait ends only when a primary weapon is equipped, which the monster click in the
			// tests needs in order to fire.
			GameRun.Until (() => _world.ActualPlayer.Figur.mEquipment.GetEquippedWaffePrimary () != null, "the weapon equipped");
		}
	}

	public class CombatTests {
		[Fact]
		public void ClickingAMonsterFiresTheEquippedWeaponAndItsLifeGoesDown () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = CombatGame.NewGame (run);
				CombatGame.EnterMonsterRoom (run, world);
				CombatGame.TakeWeapon (run, world);
				var monster = (AdvObjectMonster)world.AdvObjectMgr.GetAdvObject ("300_MONSTER_1");
				// The monster may still be spawning, so the starting life is read only after it
				// reports Living; the drop measured next then comes from the click.
				GameRun.Until (() => monster.LivingStateValue == AdvObjectLiving.LivingState.Living, "the monster to come alive");
				float life = monster.LifeValue.LifePoints;
				CombatGame.ClickObject (run, world, "300_MONSTER_1");
				GameRun.Until (() => monster.LifeValue.LifePoints < life, "the monster's life to go down");
			}
		}

		[Fact]
		public void AKilledMonsterDiesDropsItsDropListAndIsRemoved () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = CombatGame.NewGame (run);
				CombatGame.EnterMonsterRoom (run, world);
				CombatGame.TakeWeapon (run, world);
				var monster = (AdvObjectMonster)world.AdvObjectMgr.GetAdvObject ("300_MONSTER_1");
				GameRun.Until (() => monster.LivingStateValue == AdvObjectLiving.LivingState.Living, "the monster to come alive");
				CombatGame.ClickObject (run, world, "300_MONSTER_1");	// the weapon's 30 against its 20 life
				// The monster reference was taken before the kill, so its state can still be read
				// after the manager has dropped its token.
				GameRun.Until (() => !world.AdvObjectMgr.CheckTokenRegistered ("300_MONSTER_1"), "the monster to be removed");
				Assert.Equal (AdvObjectLiving.LivingState.Dead, monster.LivingStateValue);
				var room = world.AdvObjectMgr.GetRoomForToken ("300_ROOM_1");
				// Looks for any object in the room created from the TMPL_300_LOOT template;
				// objects without a template reference are skipped before their Token is read.
				Assert.Contains (room.Container.ContainerList.Cast<AdvObject> (), o => o.mTemplateObjectReference != null && o.mTemplateObjectReference.Token == "TMPL_300_LOOT");
			}
		}
			[Fact]
		public void TheSpawnGeneratorSpawnsItsDropListOnItsOwnTimerUpToItsMaximum () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = CombatGame.NewGame (run);
				CombatGame.EnterMonsterRoom (run, world);
				var room = world.AdvObjectMgr.GetRoomForToken ("300_ROOM_1");
				// No weapon is taken in this test, so nothing kills what spawns; the count is the
				// number of the room's objects made from TMPL_300_MONSTER.
				Func<int> spawned = () => room.Container.ContainerList.Cast<AdvObject> ().Count (o => o.mTemplateObjectReference != null && o.mTemplateObjectReference.Token == "TMPL_300_MONSTER");
				GameRun.Until (() => spawned () == 1, "a spawned monster");
				System.Threading.Thread.Sleep (2500);	// two more of its ticks
				// The count stays at 1 after those ticks, so the generator's maximum has held back
				// further spawns.
				Assert.Equal (1, spawned ());
			}
		}
	}
}
