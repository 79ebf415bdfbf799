/*
 * Drives the running game from the test thread to check the room-310 monsters' AI and the
 * checkpoint, death and respawn cycle. GoalRecorder is a tiny off-screen GUI widget whose Process
 * runs each frame, walks every monster's chain of current subgoals and adds their type names to a
 * set. The test thread polls that set with WaitFor, so both sides share it under a lock. Each test
 * starts a fresh game and enters the monster room, then room 310, before acting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AI.Goals;
using ObneZa.Visual2D;
using Phase.NET.GUI;
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.GameClient {
	// room 310_ROOM_1 (through room 300's door 310_DOOR_300_TO_310) and the goals its monsters' brains run
	static class AIGame {
		/// <summary>
		/// The order matters: the first test compares the brains' types with this list position by
		/// position, and GoalRecorder scans these tokens every frame.
		/// </summary>
		public static readonly string[] Monsters = { "310_MONSTER_SOLDIER", "310_MONSTER_OFFICER", "310_MONSTER_PLUNDERER", "310_MONSTER_RAIDER", "310_MONSTER_DRONE", "310_MONSTER_PINGPOING" };

		public static void EnterAIRoom (GameRun _run, AdvWorld _world) {
			CombatGame.ClickObject (_run, _world, "310_DOOR_300_TO_310");
			GameRun.Until (() => _world.ActualPlayer.Figur.PositionToken == "310_ROOM_1", "room 310");
			_run.Frame ();
		}

		// a widget that records, every frame of the game, the goals in the monsters' brains (the front subgoal chain)
		public sealed class GoalRecorder : Label {
			/// <summary>
			/// Written on the game's thread in Process and read on the test thread in WaitFor;
			/// never cleared, so a goal seen once counts for the rest of the run.
			/// </summary>
			readonly HashSet<string> mSeen = new HashSet<string> ();
			readonly AdvWorld mWorld;

			public GoalRecorder (GameRun _run, AdvWorld _world) : base (-10, -10, 1, 1) {
				mWorld = _world;
				// Queued onto the window's thread and not awaited, so recording may start a little
				// after the constructor returns.
				_run.App.Win.BeginInvoke ((Action)(() => _run.App.Engine.GuiMgr.Add (this)));
			}

			protected override void Process (float _deltaTime) {
				foreach (string tok in Monsters) {
					var m = mWorld.AdvObjectMgr.GetAdvObject (tok) as AdvObjectAIControlled;
					// Follows CurrentLocalSubGoal from the brain down to the innermost goal; a
					// token that is missing or not AI-controlled gives m null and is skipped.
					for (Goal g = m == null ? null : m.Brain.CurrentLocalSubGoal; g != null; g = g.CurrentLocalSubGoal) {
						lock (mSeen) { mSeen.Add (g.GetType ().Name); }
					}
				}
			}

			protected override bool HandleEvent (EventBase _evt) { return false; }

			public void WaitFor (int _ms, params string[] _goals) {
				Func<bool> all = () => { lock (mSeen) { return _goals.All (mSeen.Contains); } };
				// Polls every 10 ms at most _ms / 10 times, e.g. 20000 ms gives 2000 checks of
				// about 10 ms each, and stops early once all goals are seen.
				for (int i = 0; i < _ms / 10 && !all (); i++) { Thread.Sleep (10); }
				// Checks once more, so a timeout fails with the names seen so far.
				lock (mSeen) { Assert.True (all (), "goals " + string.Join (",", _goals) + " not all seen; seen: " + string.Join (",", mSeen)); }
			}
		}
	}

	public class AITests {
		[Fact]
		public void TheMonstersRunTheBrainsOfTheirGroupsAndTheirGoals () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = CombatGame.NewGame (run);
				CombatGame.EnterMonsterRoom (run, world);
				CombatGame.TakeWeapon (run, world);
				var rec = new AIGame.GoalRecorder (run, world);
				AIGame.EnterAIRoom (run, world);
				Func<string, AdvObjectAIControlled> ai = _t => (AdvObjectAIControlled)world.AdvObjectMgr.GetAdvObject (_t);
				Assert.Equal (new[] { typeof (GoalThink), typeof (GoalThink_Officer), typeof (GoalThink_Plunderer), typeof (GoalThink_Raider), typeof (GoalThink_Drone), typeof (GoalThink_PingPoing) },
					AIGame.Monsters.Select (_t => ai (_t).Brain.GetType ()));
				// officer and plunderer heal beside the soldier (and idle between), the raider seeks, the drone and the soldier attack the player
				rec.WaitFor (20000, "GoalOfficerHeal", "GoalIdle", "GoalSeekToPosition", "GoalAttackTarget");
				// hit below its 70 %, the plunderer leeches the soldier's life (the officer heals the drained soldier); hit below its flee trigger, the ping-poing flees
				CombatGame.ClickObject (run, world, "310_MONSTER_PLUNDERER");
				rec.WaitFor (10000, "GoalPlundererLeech");
				// The ping-poing is clicked only once the player can start a new combat round.
				GameRun.Until (() => world.ActualPlayer.Figur.Midenor_CheckCombatStartPossible (), "the player's next combat round", 10000);
				CombatGame.ClickObject (run, world, "310_MONSTER_PINGPOING");
				rec.WaitFor (10000, "GoalMidenorFlee");
				GameRun.Until (() => ai ("310_MONSTER_PLUNDERER").LifeValue.LifePoints > 50, "the leech healing the plunderer");
				GameRun.Until (() => ai ("310_MONSTER_SOLDIER").Container.ContainerList.OfType<AdvObjectModLivingChange> ().Any (_m => _m.GetTemplateObjectReferenceToken () == "TMPL_999_MOD_OFFICER_HEALBUFF"), "the officer's heal buff", 20000);
			}
		}

		[Fact]
		public void ACheckpointClickedIsMarkedAndSavedAndThePlayerKilledByAMonsterLeavesAGravestoneAndRespawnsThere () {
			// The save folder is the Personal folder, then DATA_FOLDER, then 101; the finally
			// block deletes its save_0000_* files whether the test passes or fails.
			string folder = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), global::ObneZa.main.BasicSystem.DATA_FOLDER, "101");
			try {
				using (var run = new GameRun ("-nointro")) {
					AdvWorld world = CombatGame.NewGame (run);
					CombatGame.EnterMonsterRoom (run, world);
					AIGame.EnterAIRoom (run, world);
					AdvObjectFigur figur = world.ActualPlayer.Figur;
					var fanger = (AdvObjectFanger)world.AdvObjectMgr.GetAdvObject ("310_FANGER_1");
					CombatGame.ClickObject (run, world, "310_FANGER_1");
					GameRun.Until (() => fanger.FangerActive && figur.FangerLastActivated == "310_FANGER_1", "the checkpoint marked");
					GameRun.Until (() => File.Exists (Path.Combine (folder, "save_0000_info.xml")), "the quick save");
					// the soldier of the room attacks the player until the player dies; the state box shows the life going down
					Func<int> shown = () => (int)typeof (VisualTypeObjectFigurStateBox).GetField ("mLifePoints", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (figur.Visuals.OfType<VisualTypeObjectFigurStateBox> ().Single ());
					GameRun.Until (() => figur.LifeValue.LifePoints < figur.LifeValue.LifePointsMax, "the player hit", 20000);
					GameRun.Until (() => shown () < 100, "the state box's life going down");
					GameRun.Until (() => figur.LivingStateValue != AdvObjectLiving.LivingState.Living, "the player's death", 20000);
					var room = world.AdvObjectMgr.GetRoomForToken ("310_ROOM_1");
					// Only a gravestone that already has a main visual counts.
					GameRun.Until (() => room.Container.ContainerList.Cast<AdvObject> ().Any (_o => _o.GetTemplateObjectReferenceToken () == "TMPL_SYSTEM_GRAVESTONE_STANDARD" && _o.GetMainVisual () != null), "the gravestone, seen");
					GameRun.Until (() => figur.LivingStateValue == AdvObjectLiving.LivingState.Living, "the respawn", 10000);
					// After the respawn the player stands in room 310 again, the room of the
					// checkpoint clicked above.
					Assert.Equal ("310_ROOM_1", figur.PositionToken);
					Assert.True (figur.LifeValue.LifePoints > 0);
				}
			} finally {
				foreach (string f in Directory.Exists (folder) ? Directory.GetFiles (folder, "save_0000_*") : new string[0]) { File.Delete (f); }
			}
		}
	}
}
