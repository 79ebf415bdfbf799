/*
 * Exercises the quest engine on a small world: QuestWorld starts only the object manager, the
 * quest engine and a human player with a bare figur. Each test writes one quest to a temp XML
 * file, loads it, feeds events such as a room entered or an item got, and calls Process so the
 * engine moves quest states on; the assertions read State, Count and the solved and running lists.
 */
using System.IO;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.questengine;
using Phase.NET.Base;
using Xunit;

namespace Game.Tests.ObneZa {
	public class QuestEngineTests {
		/// <summary>The part of AdvWorld.StartUp the quest engine needs: the engine and the player with a figure.</summary>
		private class QuestWorld : AdvWorld {
			public QuestWorld (AdvSystem _sys) : base (_sys) {
				AdvObjectMgr.StartUp (this, BLLog.DefaultLogsys);
				mQuestEngine = new QuestEngine ();
				mQuestEngine.StartUp (this);
				// Player number 1 gets a bare figur, which is what QuestFinishedEvent is hooked
				// on.
				mActualPlayer = new AdvPlayer (this, 1, Player.PlayerType.Human);
				mActualPlayer.SetActiveFigur (new AdvObjectFigur (AdvObjectMgr));
			}
		}

		private static AdvObjectRoom Room (AdvWorld _world, string _token) {
			var room = new AdvObjectRoom (_world.AdvObjectMgr);
			room.Token = _token;
			return room;
		}

		[Fact]
		public void EnteringTheTargetRoomSolvesTheStartedQuest () {
			var path = Path.GetTempFileName ();
			// A FindRoom quest: entering ROOM_HALL starts it, ROOM_CELLAR is its target, amount 1.
			File.WriteAllText (path, @"<ArrayOfBunkerQuest>
  <BunkerQuest>
    <QuestName>Q_FIND_CELLAR</QuestName><BaseState>Available</BaseState><Description /><State>Available</State>
    <StartType>FindRoom</StartType><QuestType>FindRoom</QuestType>
    <StartTypeToken>ROOM_HALL</StartTypeToken><TargetTypeToken>ROOM_CELLAR</TargetTypeToken>
    <Amount>1</Amount><Count>0</Count><ActionToken /><NameLocaID>TXT_Q</NameLocaID><LocaID>TXT_Q_DESC</LocaID><Hidden>true</Hidden>
  </BunkerQuest>
</ArrayOfBunkerQuest>");
			var sys = new AdvSystem ();
			sys.Startup (AdvSystem.AdvSysTargetPlatform.Windows, null, false, AdvSysSettingData.MetaSetting.IgnoreMeta, null);
			var world = new QuestWorld (sys);
			int finished = 0;
			world.ActualPlayer.Figur.QuestFinishedEvent += () => finished++;
			Assert.True (world.Quests.LoadQuests (path));

			// Entering the start room starts the quest at once, with no Process call.
			world.Quests.RoomEntered (world.ActualPlayer, Room (world, "ROOM_HALL"));
			var quest = world.Quests.GetQuest ("Q_FIND_CELLAR");
			Assert.Equal (QuestState.Started, quest.State);
			world.Quests.RoomEntered (world.ActualPlayer, Room (world, "ROOM_CELLAR"));
			// Process moves the quest to Solved, puts it in SolvedQuests and raises the figur's
			// QuestFinishedEvent once.
			world.Quests.Process ();

			Assert.Equal (QuestState.Solved, quest.State);
			Assert.Equal (new[] { quest }, world.Quests.SolvedQuests);
			Assert.Equal (1, finished);
			sys.Shutdown ();
			File.Delete (path);
		}

		[Fact]
		public void ItemListQuestIsSolvedOnlyWhenEveryListedItemIsGot () {
			var path = Path.GetTempFileName ();
			// The target lists two item tokens joined by "+", with an amount of 2.
			File.WriteAllText (path, @"<ArrayOfBunkerQuest>
  <BunkerQuest>
    <QuestName>Q_PARTS</QuestName><BaseState>Available</BaseState><Description /><State>Available</State>
    <StartType>Unknown</StartType><QuestType>CollectItemList</QuestType>
    <StartTypeToken /><TargetTypeToken>ITEM_FUSE+ITEM_WIRE</TargetTypeToken>
    <Amount>2</Amount><Count>0</Count><ActionToken /><NameLocaID>TXT_Q</NameLocaID><LocaID>TXT_Q_DESC</LocaID><Hidden>true</Hidden>
  </BunkerQuest>
</ArrayOfBunkerQuest>");
			var sys = new AdvSystem ();
			sys.Startup (AdvSystem.AdvSysTargetPlatform.Windows, null, false, AdvSysSettingData.MetaSetting.IgnoreMeta, null);
			var world = new QuestWorld (sys);
			Assert.True (world.Quests.LoadQuests (path));
			// The start type is Unknown, so the quest is started by hand from the available list.
			world.Quests.GetAvailableQuest ("Q_PARTS").StartQuest ();
			var quest = world.Quests.GetQuest ("Q_PARTS");

			// ITEM_STONE is not listed, so only ITEM_FUSE counts: Count 1 and still Started.
			foreach (var token in new[] { "ITEM_STONE", "ITEM_FUSE" }) {
				world.Quests.GotItem (world.ActualPlayer, new AdvObject (world.AdvObjectMgr) { Token = token });
				world.Quests.Process ();
			}
			Assert.Equal (QuestState.Started, quest.State);
			Assert.Equal (1, quest.Count);
			world.Quests.GotItem (world.ActualPlayer, new AdvObject (world.AdvObjectMgr) { Token = "ITEM_WIRE" });
			world.Quests.Process ();
			Assert.Equal (QuestState.Solved, quest.State);
			// The solved quest leaves the running list.
			Assert.Empty (world.Quests.RunningQuests);
			sys.Shutdown ();
			File.Delete (path);
		}
	}
}
