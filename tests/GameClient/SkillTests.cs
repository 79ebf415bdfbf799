/*
 * Takes a new game through 300_ROOM_1 into 320_ROOM_1, using the SkillGame helpers. It works the
 * inventory screen through its private mWidgets map, clicking a list line and then a named button.
 * SkillTests takes the shockwave skill device, equips it, fires it with Space and then with the
 * right mouse button, and levels it up with experience. EnterSkillRoom comes first.
 * TakeAndEquipSkill ends with the inventory closed again, so the later key presses and clicks
 * start from the room.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using Phase.NET.Modules;
using VisualSystemXNA2D.Visual;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	// room 320_ROOM_1 (through 300_ROOM_1) with its skill device, experience item and monster, and the inventory screen's buttons
	static class SkillGame {
		public static AdvWorld EnterSkillRoom (GameRun _run) {
			// The world comes from CombatGame's own new game. The monster room is entered before
			// the door to 320 is clicked.
			AdvWorld world = CombatGame.NewGame (_run);
			CombatGame.EnterMonsterRoom (_run, world);
			CombatGame.ClickObject (_run, world, "320_DOOR_300_TO_320");
			GameRun.Until (() => world.ActualPlayer.Figur.PositionToken == "320_ROOM_1", "room 320");
			// One more frame after arriving, before the caller clicks anything in the new room.
			_run.Frame ();
			return world;
		}

		public static Widget InvWidget (AdvWorld _world, string _name) {
			var inv = _world.ActualPlayer.Figur.FindDynamicVisualOfType<VisualTypeObjectFigurInventoryScreen2D> ();
			// mWidgets is read as a non-generic IDictionary. Its keys are compared as strings
			// against names such as "_InvList".
			var widgets = (IDictionary)typeof (VisualTypeObjectFigurInventoryScreen2D).GetField ("mWidgets", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (inv);
			foreach (DictionaryEntry e in widgets) {
				if (e.Key.ToString () == _name) { return (Widget)e.Value; }
			}
			// An unknown widget name stops the test with the name in the message.
			throw new Exception ("no inventory widget " + _name);
		}

		// I, the item's line in the inventory list, the button
		public static void InvDo (GameRun _run, AdvWorld _world, AdvObject _item, string _button) {
			if (!_world.ActualPlayer.Figur.FindDynamicVisualOfType<VisualTypeObjectFigurInventoryScreen2D> ().IsVisible) { _run.Key (Keys.I); }
			var list = (ListBox)InvWidget (_world, "_InvList");
			// First throws if the item has no line, that is, if it is not in the inventory list.
			_run.Click (list.Items.First (i => i.Tag == _item));
			_run.Click (InvWidget (_world, _button));
			_run.Frame ();
		}

		public static VisualTypeObjectObjectInformation2D InfoWindow (AdvWorld _world) {
			// Gives null until the figure has an information window. Until polls it for that
			// reason.
			return _world.ActualPlayer.Figur.FindDynamicVisualOfType<VisualTypeObjectObjectInformation2D> ();
		}

		public static AdvObjectItemSkillDevice TakeAndEquipSkill (GameRun _run, AdvWorld _world) {
			var skill = (AdvObjectItemSkillDevice)_world.AdvObjectMgr.GetAdvObject ("320_SKILL_SHOCKWAVE");
			CombatGame.ClickObject (_run, _world, "320_SKILL_SHOCKWAVE");	// shows its information window first, with the take button
			// The take button exists only once this window is shown, so the click waits for it.
			GameRun.Until (() => InfoWindow (_world) != null, "the information window");
			_run.Click (GameRun.Children (_run.TopWindow).OfType<Button> ().ElementAt (1));	// X, its actions, close
			// The skill counts as taken once its container parent is the player's figure.
			GameRun.Until (() => skill.ContainerParent == _world.ActualPlayer.Figur, "the skill taken");
			InvDo (_run, _world, skill, "_InvEquip");
			// Equipping must fill the Primary skill slot with this skill object.
			Assert.Same (skill, _world.ActualPlayer.Figur.mEquipment.GetEquippedSKill (AdvEquipment.SkillAccess.Primary));
			// Closes the inventory opened by InvDo.
			_run.Key (Keys.I);
			return skill;
		}
	}

	public class SkillTests {
		[Fact]
		public void SpaceUsesThePrimaryAndTheRightMouseButtonTheSecondaryShockwaveOnTheRoomsMonsters () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = SkillGame.EnterSkillRoom (run);
				SkillGame.TakeAndEquipSkill (run, world);
				var monster = (AdvObjectMonster)world.AdvObjectMgr.GetAdvObject ("320_MONSTER_1");
				var figur = world.ActualPlayer.Figur;
				GameRun.Until (() => monster.LivingStateValue == AdvObjectLiving.LivingState.Living, "the monster to come alive");
				// Life and action points are captured before the use, so the hit and its cost can
				// be measured.
				float life = monster.LifeValue.LifePoints, action = figur.ActionValue.LifePoints;
				run.Key (Keys.Space);
				GameRun.Until (() => monster.LifeValue.LifePoints < life, "the shockwave to hit");
				// The cost is exact. For example, 50 action points must drop to 40.
				Assert.Equal (action - 10, figur.ActionValue.LifePoints);	// its usage cost

				run.Key (Keys.Back);	// the skill goes to the second slot, the right mouse button's
				life = monster.LifeValue.LifePoints;
				System.Threading.Thread.Sleep (2100);	// its cool-down
				// BeginInvoke queues the right button's down and up at (10, 10) without waiting.
				// The Frame after it lets the client take the events in.
				run.App.Win.BeginInvoke ((Action)(() => {
					run.App.EventQ.Add (new MouseDownEvent (10, 10, KeyCodes.RightMouseButton));
					run.App.EventQ.Add (new MouseUpEvent (10, 10, KeyCodes.RightMouseButton));
				}));
				run.Frame ();
				GameRun.Until (() => monster.LifeValue.LifePoints < life, "the right mouse button's shockwave to hit");
			}
		}
			// the skill's information window (inventory, Inspect) and its level-up button, if it offers one
		static Button LevelUpButton (GameRun _run, AdvWorld _world, AdvObject _skill) {
			// Opens the skill's information window through the inventory's Inspect button.
			SkillGame.InvDo (_run, _world, _skill, "_InvInspect");
			GameRun.Until (() => _run.TopWindow != null, "the information window");
			// Gives null when the window offers no "Level up" button. The test relies on this to
			// show that a level-up is refused.
			return GameRun.Children (_run.TopWindow).OfType<Button> ().FirstOrDefault (b => b.Text == "Level up");
		}

		[Fact]
		public void ASkillLevelsUpForItsCostInExperienceAndIsRefusedWithTooLittle () {
			using (var run = new GameRun ("-nointro")) {
				AdvWorld world = SkillGame.EnterSkillRoom (run);
				var figur = world.ActualPlayer.Figur;
				CombatGame.ClickObject (run, world, "320_ITEM_XP");
				// The click on the experience item must bring the figure's experience to exactly
				// 100.
				GameRun.Until (() => figur.mExperienceValue == 100, "the experience item's 100");
				var skill = SkillGame.TakeAndEquipSkill (run, world);
				run.Click (LevelUpButton (run, world, skill));
				run.Frame ();
				// Level 0 to 1 costs the full 100. The level reads 1 and the experience falls to
				// 0.
				Assert.Equal (1, skill.GetSkillLevel ());
				Assert.Equal (0, figur.mExperienceValue);
				Assert.Null (LevelUpButton (run, world, skill));	// 0 of the next level's 100
				// The information window is closed with its "X" button before the monster is
				// fought.
				run.Click (GameRun.Children (run.TopWindow).OfType<Button> ().First (b => b.Text == "X"));
				// level 1 hits with its own weapon template
				var monster = (AdvObjectMonster)world.AdvObjectMgr.GetAdvObject ("320_MONSTER_1");
				GameRun.Until (() => monster.LivingStateValue == AdvObjectLiving.LivingState.Living, "the monster to come alive");
				float life = monster.LifeValue.LifePoints;
				run.Key (Keys.Space);
				GameRun.Until (() => monster.LifeValue.LifePoints < life, "the level-1 shockwave to hit");
			}
		}
	}
}
