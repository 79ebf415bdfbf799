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
		public void TheHealSkillsModifierRaisesLifeForItsTimeAndTheSleepSkillPutsTheMonstersAIToSleep () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = CombatGame.NewGame (run);
				CombatGame.EnterMonsterRoom (run, world);
				BossGame.EnterBossRoom (run, world);
				var figur = world.ActualPlayer.Figur;
				BossGame.TakeAndEquip (run, world, "330_SKILL_HEAL");
				run.App.Win.Invoke ((Action)(() => figur.LifeValue.LifePoints = 30));
				run.Key (Keys.Space);
				GameRun.Until (() => figur.LifeValue.LifePoints > 60, "the heal");
				GameRun.Until (() => !figur.Container.ContainerList.OfType<AdvObjectModLivingChange> ().Any (), "the heal modifier's end");
				float life = figur.LifeValue.LifePoints;
				System.Threading.Thread.Sleep (500);
				Assert.Equal (life, figur.LifeValue.LifePoints);

				var boss = (AdvObjectMonster)world.AdvObjectMgr.GetAdvObject ("330_MONSTER_BOSS");
				GameRun.Until (() => boss.LivingStateValue == AdvObjectLiving.LivingState.Living, "the boss to come alive");
				BossGame.TakeAndEquip (run, world, "330_SKILL_SLEEP");
				run.Key (Keys.Space);
				GameRun.Until (() => boss.Brain.CurrentActiveGoal is GoalMidenorSleep, "the boss asleep");
			}
		}
	}
}
