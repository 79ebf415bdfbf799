/*
 * Tests boss room 330. EnterBossRoom walks the player in through its door from room 300 and waits
 * until the player stands there. TakeAndEquip picks up a skill device if the player doesn't carry
 * it yet, equips it through the inventory and checks it is the primary skill, which the tests then
 * use with Space. The tests check the sleep skill, the heal skill's timed modifier, and the doors
 * locked during the boss fight.
 */
using System;
using System.Linq;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AI.Goals;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	// boss room 330_ROOM_1 (through 300_ROOM_1): its boss, its trigger, its spawn generator and its two skill devices
	static class BossGame {
		public static void EnterBossRoom (GameRun _run, AdvWorld _world) {
			CombatGame.ClickObject (_run, _world, "330_DOOR_300_TO_330");
			GameRun.Until (() => _world.ActualPlayer.Figur.PositionToken == "330_ROOM_1", "room 330");
			_run.Frame ();
		}

		// click takes it, the inventory's Equip button puts it in the primary skill slot
		public static void TakeAndEquip (GameRun _run, AdvWorld _world, string _token) {
			var skill = (AdvObjectItemSkillDevice)_world.AdvObjectMgr.GetAdvObject (_token);
			// Skips the click when the device is already in the player's container, so the helper
			// also works for a device taken before.
			if (skill.ContainerParent != _world.ActualPlayer.Figur) {
				CombatGame.ClickObject (_run, _world, _token);
				GameRun.Until (() => skill.ContainerParent == _world.ActualPlayer.Figur, "the skill taken");
			}
			SkillGame.InvDo (_run, _world, skill, "_InvEquip");
			Assert.Same (skill, _world.ActualPlayer.Figur.mEquipment.GetEquippedSKill (AdvEquipment.SkillAccess.Primary));
			_run.Key (Keys.I);
		}
	}

	public class BossTests {
		[Fact]
		public void TheSleepSkillPutsTheBossAsleepForItsTime () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = CombatGame.NewGame (run);
				CombatGame.EnterMonsterRoom (run, world);
				BossGame.EnterBossRoom (run, world);
				var boss = (AdvObjectMonster)world.AdvObjectMgr.GetAdvObject ("330_MONSTER_BOSS");
				GameRun.Until (() => boss.LivingStateValue == AdvObjectLiving.LivingState.Living, "the boss to come alive");
				BossGame.TakeAndEquip (run, world, "330_SKILL_SLEEP");
				// the boss's roll against its (zero) resistance fails one time in a hundred: use the skill again then
				for (int i = 0; i < 3 && !(boss.Brain.CurrentActiveGoal is GoalMidenorSleep); i++) {
					run.Key (Keys.Space);
					run.Frame ();
				}
				GameRun.Until (() => boss.Brain.CurrentActiveGoal is GoalMidenorSleep, "the boss asleep");
				// Each check runs a frame first, so the condition sees the game move on; the boss
				// must wake within 20000 ms.
				GameRun.Until (() => { run.Frame (); return !(boss.Brain.CurrentActiveGoal is GoalMidenorSleep); }, "the boss awake after its 5 s", 20000);
			}
		}

		[Fact]
		public void TheEmergencyHealsModifierGivesThePlayerItsLifeForItsTime () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = CombatGame.NewGame (run);
				CombatGame.EnterMonsterRoom (run, world);
				BossGame.EnterBossRoom (run, world);
				BossGame.TakeAndEquip (run, world, "330_SKILL_HEAL");
				AdvObjectFigur figur = world.ActualPlayer.Figur;
				// Starting at 10 life, the heal's +40 a second for 1 s should end at 10 + 40 × 1 =
				// 50, checked to 2 decimal places.
				figur.LifeValue.LifePoints = 10;
				run.Key (Keys.Space);
				GameRun.Until (() => figur.Container.ContainerList.OfType<AdvObjectModLivingChange> ().Any (), "the heal's modifier on the player");
				// +40 life a second for 1 s (TMPL_999_MOD_SKILL_HEALTH_0), then it is gone
				GameRun.Until (() => { run.Frame (); return !figur.Container.ContainerList.OfType<AdvObjectModLivingChange> ().Any (); }, "the modifier's end");
				Assert.Equal (50f, figur.LifeValue.LifePoints, 2);
			}
		}

		static bool Locked (AdvWorld _world, string _door) {
			// A door counts as locked only while it holds a lock modifier not marked for deletion
			// whose lock object has key value 200; other locks are ignored.
			return _world.AdvObjectMgr.GetAdvObject (_door).Container.ContainerList.OfType<AdvObjectModLock> ().Any (l => !l.mDeleteMark && l.mLockObject.GameKeyValue == 200);
		}

		[Fact]
		public void EnteringTheBossRoomLocksItsDoorsUntilTheBossDiesThenItsSpawnGeneratorIsTriggered () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = CombatGame.NewGame (run);
				CombatGame.EnterMonsterRoom (run, world);
				CombatGame.TakeWeapon (run, world);
				BossGame.EnterBossRoom (run, world);
				var room = world.AdvObjectMgr.GetRoomForToken ("330_ROOM_1");
				// Entering turns on the room's boss fight mode and puts the 200-key lock on the
				// door back to room 300.
				GameRun.Until (() => room.BossFightMode && Locked (world, "330_DOOR_330_TO_300"), "the boss fight's lock");
				var boss = (AdvObjectMonster)world.AdvObjectMgr.GetAdvObject ("330_MONSTER_BOSS");
				GameRun.Until (() => boss.LivingStateValue == AdvObjectLiving.LivingState.Living, "the boss to come alive");
				CombatGame.ClickObject (run, world, "330_MONSTER_BOSS");	// the weapon's 30 against its 20 life
				GameRun.Until (() => !room.BossFightMode, "the boss fight's end");
				GameRun.Until (() => !Locked (world, "330_DOOR_330_TO_300"), "the lock removed");
				// The check passes once any object in the room is made from template
				// TMPL_300_MONSTER.
				GameRun.Until (() => room.Container.ContainerList.Cast<AdvObject> ().Any (o => o.mTemplateObjectReference != null && o.mTemplateObjectReference.Token == "TMPL_300_MONSTER"), "the triggered spawn");
			}
		}
	}
}
