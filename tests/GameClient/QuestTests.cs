/*
 * Checks how quests run in ItemGame sessions. It covers quests started by picking up an item, by
 * entering a room or by another quest's command, and how they are solved and their rewards placed.
 * Rewards are counted as staffs lying in a room. The quest log is read by opening it with Q,
 * joining the texts of its ListBox items with "|", and closing it again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObneZa.AdvObjects;
using ObneZa.FxSystem;
using ObneZa.libfunc;
using Phase.NET.GUI;
using Phase.NET.GUI.Helper;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	public class QuestTests {
		static QuestState State (ItemGame _g, string _quest) {
			// A quest's state is looked up by its token in the world's Quests.
			return _g.World.Quests.GetQuest (_quest).State;
		}

		// the staffs (the Q_W10B quests' reward) lying in the room
		static int Staffs (ItemGame _g, string _room) {
			// Counts the AdvObjectItems in the room's container whose template reference token is
			// TMPL_ITEM_STAFF. For example, after two rewards in the start room it returns 2.
			return _g.World.AdvObjectMgr.GetRoomForToken (_room).Container.ContainerList.OfType<AdvObjectItem> ().Count (o => o.GetTemplateObjectReferenceToken () == "TMPL_ITEM_STAFF");
		}

		// the lines of the quest log, opened and closed with Q
		static string QuestLog (ItemGame _g) {
			_g.Run.Key (Keys.Q);
			// The last visible Window under the GUI root is taken as the log. Last throws if no
			// window is visible.
			var log = GameRun.Children (_g.Run.App.Engine.GuiMgr.Root).OfType<Window> ().Last (w => w.Visible);
			string lines = string.Join ("|", GameRun.Children (log).OfType<ListBox> ().SelectMany (l => l.Items.Cast<Widget> ()).Select (i => i.Text));
			// Q again closes the log, so no window stays open for the steps after it.
			_g.Run.Key (Keys.Q);
			return lines;
		}

		[Fact]
		public void AHiddenQuestStartedByAnItemStaysOutOfTheLogItsItemEndsItAndItsRewardAndNextQuestByCommandWithItsUseScriptRunTheTriggerEndsThat () {
			using (var g = new ItemGame ()) {
				// Picking up the coin must start the hidden quest, but the log must not show it.
				g.PickUp ("100_ITEM_COIN_1");
				Assert.Equal (QuestState.Started, State (g, "Q_W10B_HIDDEN"));
				Assert.DoesNotContain ("The hidden errand", QuestLog (g));

				g.PickUp ("100_ITEM_KEY");
				Assert.Equal (QuestState.Solved, State (g, "Q_W10B_HIDDEN"));
				// Frames are rendered while waiting, until the start room holds two staffs.
				GameRun.Until (() => { g.Run.Frame (); return Staffs (g, "100_ROOM_1_GAMESTART") == 2; }, "its reward and the next quest's start use-script");
				Assert.Equal (QuestState.Started, State (g, "Q_W10B_TRIGGER"));	// its next quest, by command
				string log = QuestLog (g);
				Assert.Contains ("The locked room", log);
				Assert.DoesNotContain ("The hidden errand", log);

				g.ClickOn (g.Obj<AdvObject> ("100_DOOR_1_TO_3"));	// unlocks it
				// The second click on the now unlocked door is the one that should end the
				// trigger's quest.
				g.ClickOn (g.Obj<AdvObject> ("100_DOOR_1_TO_3"));
				GameRun.Until (() => { g.Run.Frame (); return State (g, "Q_W10B_TRIGGER") == QuestState.Solved; }, "the trigger's quest done");
				GameRun.Until (() => { g.Run.Frame (); return Staffs (g, "100_ROOM_3") == 1; }, "its reward");
			}
		}

		[Fact]
		public void AQuestStartedByEnteringARoomIsDoneByKillingItsMonsterAndRunsItsReward () {
			using (var g = new ItemGame ()) {
				CombatGame.EnterMonsterRoom (g.Run, g.World);
				Assert.Equal (QuestState.Started, State (g, "Q_W10B_MONSTER"));
				CombatGame.TakeWeapon (g.Run, g.World);
				var monster = g.Obj<AdvObjectMonster> ("300_MONSTER_1");
				// The click that attacks comes only once the monster is Living.
				GameRun.Until (() => monster.LivingStateValue == AdvObjectLiving.LivingState.Living, "the monster to come alive");
				// No staff lies there before the kill, so the later count of 1 comes from the
				// quest's reward.
				Assert.Equal (0, Staffs (g, "300_ROOM_1"));
				CombatGame.ClickObject (g.Run, g.World, "300_MONSTER_1");
				GameRun.Until (() => State (g, "Q_W10B_MONSTER") == QuestState.Solved, "the monster's quest done");
				// mEffects is the private effect list of the Director in the world's default
				// visual context.
				var effects = (List<Effect>)typeof (Director).GetField ("mEffects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (g.World.VisDefaultContextRef.Director);
				Assert.Single (effects, e => e.Token == "QuestEffect");	// the started and the done notice play one after the other
				GameRun.Until (() => { g.Run.Frame (); return Staffs (g, "300_ROOM_1") == 1; }, "its reward");
			}
		}
	}
}
