/*
 * Plays a full ItemGame session through the 150 rooms to check world rules end to end: levers
 * whose scripts run results, the player's triggers that open info windows, quests solved by
 * pickups or by kills, and the machine's combine slot. Each test builds its own ItemGame in a
 * using block and waits with GameRun.Until, so checks that need frames poll their condition
 * instead of counting frames. Enter, Has and Talk are shared helpers: Enter walks through a door,
 * Has searches a room's container by template, and Talk steps an NPC dialog through its Continue
 * buttons.
 */
using System;
using System.IO;
using System.Linq;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.Visual2D;
using Phase.NET.GUI;
using Xunit;

namespace Game.Tests.GameClient {
	// rooms 150_ROOM_1/2 (door 150_DOOR_1_TO_150 in the start room): combine results by levers, the player's triggers, quests by type, an NPC's quest dialogs
	public class WorldRulesTests {
		/// <summary>
		/// Records the room token before the click and polls until the active player's figur
		/// reports another one, running one frame per check. The wait reads
		/// World.ActualPlayer.Figur each time instead of a captured figur, and one more frame runs
		/// after the change before the caller goes on.
		/// </summary>
		static void Enter (ItemGame _g, string _door) {
			string room = _g.Figur.PositionToken;
			_g.ClickOn (_g.Obj<AdvObject> (_door));
			GameRun.Until (() => { _g.Run.Frame (); return _g.World.ActualPlayer.Figur.PositionToken != room; }, "the room behind " + _door);
			_g.Run.Frame ();
		}

		[Fact]
		public void TheLeversUseScriptsMoveTheCrateInTriggerTheCheckpointSwitchTheMonstersProfileAndThePlayersFigurAndChangeTheRoom () {
			// The quick save lands in the personal folder's data folder under "101"; the finally
			// block deletes its save_0000_* files even if an assertion fails, and deletes nothing
			// if the folder was never made.
			string saves = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.Personal), global::ObneZa.main.BasicSystem.DATA_FOLDER, "101");
			try {
				using (var g = new ItemGame ()) {
					Enter (g, "150_DOOR_1_TO_150");
					var crate = g.Obj<AdvObject> ("150_CRATE");
					// The crate is asserted right after the click with no wait, so the move into
					// 150_ROOM_1 is expected at once; the checkpoint and the quick save come later
					// and are polled.
					g.ClickOn (g.Obj<AdvObject> ("150_LEVER_MOVE"));	// MoveObjectResult from 150_ROOM_2, TriggerFangerResult
					Assert.Equal ("150_ROOM_1", crate.PositionToken);
					Assert.Contains (crate, g.World.AdvObjectMgr.GetRoomForToken ("150_ROOM_1").Container.ContainerList);
					Assert.NotNull (g.ButtonOf (crate));
					GameRun.Until (() => g.Obj<AdvObjectFanger> ("150_FANGER_1").FangerActive && g.Figur.FangerLastActivated == "150_FANGER_1", "the checkpoint marked");
					GameRun.Until (() => File.Exists (Path.Combine (saves, "save_0000_info.xml")), "the quick save");

					g.ClickOn (g.Obj<AdvObject> ("150_LEVER_AI"));	// SwitchAIProfileResult: NoAttack -> OnEnemyInSameRoom
					// This wait passes an explicit limit of 10000, since the damage needs the
					// monster, now allowed to attack, to land a hit.
					GameRun.Until (() => g.Figur.LifeValue.LifePoints < g.Figur.LifeValue.LifePointsMax, "the monster's attack", 10000);

					// The old figur is kept so the wait can spot the switch by reference.
					AdvObjectFigur old = g.Figur;
					g.ClickOn (g.Obj<AdvObject> ("150_LEVER_FIGUR"));	// SwitchPlayerResult
					GameRun.Until (() => g.Figur != old, "the other figur");
					Assert.Equal ("TMPL_150_FIGUR", g.Figur.GetTemplateObjectReferenceToken ());
					Assert.Equal ("150_ROOM_1", g.Figur.PositionToken);

					g.ClickOn (g.Obj<AdvObject> ("150_LEVER_ROOM"));	// ChangeRoomResult
					GameRun.Until (() => g.Figur.PositionToken == "150_ROOM_2", "room 150_ROOM_2");
					// The crate moved into 150_ROOM_1 and the room change takes only the figur, so
					// the crate is not in 150_ROOM_2.
					Assert.DoesNotContain (crate, g.World.AdvObjectMgr.GetRoomForToken ("150_ROOM_2").Container.ContainerList);
				}
			} finally {
				foreach (string f in Directory.Exists (saves) ? Directory.GetFiles (saves, "save_0000_*") : new string[0]) { File.Delete (f); }
			}
		}

		/// <summary>
		/// True if any object in the room's container has the template token; OfType skips entries
		/// that are not AdvObject.
		/// </summary>
		static bool Has (ItemGame _g, string _room, string _template) {
			return _g.World.AdvObjectMgr.GetRoomForToken (_room).Container.ContainerList.OfType<AdvObject> ().Any (o => o.GetTemplateObjectReferenceToken () == _template);
		}

		// clicks the NPC and its dialog's Continue until the dialog ends; the first sentence's id
		static string Talk (ItemGame _g, string _npc) {
			_g.ClickOn (_g.Obj<AdvObject> (_npc));
			var player = _g.World.AdvSystem.StoryPlayer;
			Assert.True (player.IsVisible);
			string id = player.CurrentSentence.ID;
			// Continue is pressed at most ten times while the story player stays visible; a longer
			// dialog returns without ending. The id was read before the first click, so it is the
			// opening sentence.
			for (int i = 0; i < 10 && player.IsVisible; i++) {
				_g.Run.Click (GameRun.Children (_g.Run.TopWindow).OfType<Button> ().First (b => b.Text == "Continue"));
			}
			_g.Run.Frame ();
			return id;
		}

		[Fact]
		public void TheNPCGivenAQuestAndADialogByTheLeverPlaysItsSolvedQuestDialogAndThenItsAfterQuestDialog () {
			using (var g = new ItemGame ()) {
				Enter (g, "150_DOOR_1_TO_150");
				g.ClickOn (g.Obj<AdvObject> ("150_LEVER_NPC"));	// SetNPCQuestResult, AddDialogResult
				Assert.Equal ("150_HELLO_1", Talk (g, "150_NPC"));
				var quest = g.World.Quests.GetQuest ("Q_150_ORES");
				Assert.Equal (QuestState.Started, quest.State);
				Assert.Equal ("150_WAIT_1", Talk (g, "150_NPC"));
				// Picking up two ores solves the quest; its reward appears in 150_ROOM_1 only
				// after frames run, so the predicate runs a frame itself on each check.
				g.PickUp ("150_ITEM_ORE_1", "150_ITEM_ORE_2");	// any two of TMPL_150_ORE
				GameRun.Until (() => quest.State == QuestState.Solved, "the quest solved");
				GameRun.Until (() => { g.Run.Frame (); return Has (g, "150_ROOM_1", "TMPL_ITEM_STAFF"); }, "its reward");
				Assert.Equal ("150_THANKS_1", Talk (g, "150_NPC"));
				// The thanks dialog is written into the figur's journal as well as played.
				Assert.NotNull (g.Figur.Journal.GetDialog ("RES_STORY_150_THANKS"));
				Assert.Equal ("150_AFTER_1", Talk (g, "150_NPC"));
			}
		}

		[Fact]
		public void KillingTwoMonstersOfItsTypeSolvesTheHuntQuestAndRunsItsReward () {
			using (var g = new ItemGame ()) {
				CombatGame.EnterMonsterRoom (g.Run, g.World);
				CombatGame.TakeWeapon (g.Run, g.World);
				var quest = g.World.Quests.GetQuest ("Q_150_HUNT");
				var room = g.World.AdvObjectMgr.GetRoomForToken ("300_ROOM_1");
				for (int i = 1; i <= 2; i++) {
					AdvObjectMonster spawned = null;
					// The monster is captured inside the predicate so the click below targets the
					// living one the wait found.
					GameRun.Until (() => (spawned = room.Container.ContainerList.OfType<AdvObjectMonster> ().FirstOrDefault (m => m.GetTemplateObjectReferenceToken () == "TMPL_300_MONSTER" && m.LivingStateValue == AdvObjectLiving.LivingState.Living)) != null, "a spawned monster");
					GameRun.Until (() => g.Figur.Midenor_CheckCombatStartPossible (), "the player's next combat round");
					CombatGame.ClickObject (g.Run, g.World, spawned.Token);	// the weapon's 30 against its 20 life
					// Waiting on Count == i checks that each kill is counted once before the next
					// round starts.
					GameRun.Until (() => quest.Count == i, "the kill counted");
				}
				Assert.Equal (QuestState.Solved, quest.State);
				GameRun.Until (() => { g.Run.Frame (); return Has (g, "300_ROOM_1", "TMPL_ITEM_STAFF"); }, "its reward");
			}
		}

		[Fact]
		public void ThePlayersTriggersRunTheirUseScriptsOnGettingTheGemEachShardAndOnSeeingTheStatueOnce () {
			using (var g = new ItemGame ()) {
				// The info window is looked up anew on each call through the figur's current
				// visual.
				Func<global::ObneZa.Storyengine.InfoWindowGUI> info = () => g.Figur.FindDynamicVisualOfType<VisualTypeObjectInfoWindow2D> ().InfoWindow;
				// Waits until the window shows, checks its text, then clicks its first button to
				// close it before the next step.
				Action<string> shown = _text => {
					GameRun.Until (() => info ().IsVisible, _text);
					Assert.Equal (_text, info ().Text);
					g.Run.Click (GameRun.Children (g.Run.TopWindow).OfType<Button> ().First ());
				};
				Enter (g, "150_DOOR_1_TO_150");
				g.PickUp ("150_ITEM_GEM");	// GetItem
				shown ("TXT_150_INFO_GEM");
				g.PickUp ("150_ITEM_SHARD_1");	// GetItemType, each time
				shown ("TXT_150_INFO_SHARD");
				g.PickUp ("150_ITEM_SHARD_2");
				shown ("TXT_150_INFO_SHARD");
				Enter (g, "150_DOOR_1_TO_2");	// SeeItem, once
				shown ("TXT_150_INFO_STATUE");
				// Leaving and re-entering room 2 keeps the window hidden, so the statue trigger
				// fires only the first time.
				Enter (g, "150_DOOR_2_TO_1");
				Enter (g, "150_DOOR_1_TO_2");
				Assert.False (info ().IsVisible);
			}
		}

		[Fact]
		public void AnInventoryItemUsedOnTheMachineRunsTheListedPairsResultsAndAnUnlistedOneIsRefused () {
			using (var g = new ItemGame ()) {
				g.PickUp ("100_ITEM_STICK");
				Enter (g, "150_DOOR_1_TO_150");
				g.PickUp ("150_ITEM_FUSE");
				AdvObject stick = g.Obj<AdvObject> ("100_ITEM_STICK"), fuse = g.Obj<AdvObject> ("150_ITEM_FUSE");
				// The stick is taken from room 100 before entering, so both the unlisted and the
				// listed item are in the inventory.
				g.ClickOn (g.Obj<AdvObject> ("150_MACHINE"));	// its icon flies into the inventory's combine slot
				GameRun.Until (() => g.Inventory.IsVisible, "the inventory");
				// The stick is refused: it stays in the figur's container and a refusal line goes
				// to the screen text lines.
				g.InvDo (stick, "_InvCombineOk");	// not in combine.xml
				Assert.Contains (stick, g.Figur.Container.ContainerList);
				Assert.Contains (g.World.VisDefaultContextRef.TxtLineMgr.ScreenTextLineList, l => l.Text == "That does not go together.");
				g.InvDo (fuse, "_InvCombineOk");
				// The fuse leaves the inventory once the pair's results run; the inventory is
				// closed and the machine's info window is shown.
				GameRun.Until (() => !g.Figur.Container.ContainerList.Contains (fuse), "the combine's results");
				GameRun.Until (() => g.Figur.FindDynamicVisualOfType<VisualTypeObjectInfoWindow2D> ().InfoWindow.Text == "TXT_150_INFO_MACHINE", "its info window");
				Assert.False (g.Inventory.IsVisible);
			}
		}
	}
}
