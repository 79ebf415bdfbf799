/*
 * Checks the combine manager against a combine.xml written to a temp folder: a Combine entry
 * matches a pair of combine IDs in either order, and a Use entry runs its ChangeCombineID results
 * by use token. Each test starts an AdvSystem and an AdvWorld, inits the manager from the file and
 * builds bare AdvObjects that differ only in mCombineID; the results take effect only after
 * ComExec.ExecuteQueue runs.
 */
using System.IO;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.combineengine;
using Xunit;

namespace Game.Tests.ObneZa {
	public class CombineEngineTests {
		[Fact]
		public void ListedPairRunsItsResultsAndUnlistedPairGivesNothing () {
			var dir = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName ());
			Directory.CreateDirectory (dir);
			// One Combine entry: IDs 10 and 20, whose single result turns combine ID 10 into 30.
			File.WriteAllText (Path.Combine (dir, "combine.xml"), @"<ArrayOfItem>
  <Item>
    <Name>KEY_ON_LOCK</Name>
    <ActionType>Combine</ActionType>
    <UseToken />
    <ID1>10</ID1>
    <ID2>20</ID2>
    <ResultList count=""1"">
      <ChangeCombineIDResult><Type>ChangeCombineID</Type><OldCombineID>10</OldCombineID><NewCombineID>30</NewCombineID></ChangeCombineIDResult>
    </ResultList>
  </Item>
</ArrayOfItem>");
			var sys = new AdvSystem ();
			sys.Startup (AdvSystem.AdvSysTargetPlatform.Windows, null, false, AdvSysSettingData.MetaSetting.IgnoreMeta, null);
			var world = new AdvWorld (sys);
			world.CombineMgr.Init (dir, "combine.xml");
			var key = new AdvObject (world.AdvObjectMgr) { mCombineID = 10 };
			var lk = new AdvObject (world.AdvObjectMgr) { mCombineID = 20 };
			var stone = new AdvObject (world.AdvObjectMgr) { mCombineID = 99 };

			var unlisted = new CombineAction (key, stone);
			Assert.False (world.CombineMgr.IsPossible (unlisted));
			Assert.False (world.CombineMgr.Execute (unlisted));

			// The pair is given as (20, 10), the reverse of the entry's ID1 and ID2, and still
			// matches.
			var pair = new CombineAction (lk, key);
			Assert.True (world.CombineMgr.IsPossible (pair));
			Assert.True (world.CombineMgr.Execute (pair));
			world.ComExec.ExecuteQueue ();
			// After the queue runs the key's 10 became 30 and the lock's 20 is untouched, so the
			// same two objects no longer match.
			Assert.Equal (30, key.mCombineID);
			Assert.Equal (20, lk.mCombineID);
			Assert.False (world.CombineMgr.IsPossible (new CombineAction (key, lk)));
			sys.Shutdown ();
			Directory.Delete (dir, true);
		}

		[Fact]
		public void UseActionRunsResultsInOrderUntilOneFails () {
			var dir = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName ());
			Directory.CreateDirectory (dir);
			// OPEN_BOX has three results: 10 -> 11, then one whose old ID -1 matches no object
			// here, then 10 -> 12.
			File.WriteAllText (Path.Combine (dir, "combine.xml"), @"<ArrayOfItem>
  <Item>
    <Name>OPEN_BOX</Name>
    <ActionType>Use</ActionType>
    <UseToken>USE_OPEN_BOX</UseToken>
    <ID1>0</ID1>
    <ID2>0</ID2>
    <ResultList count=""3"">
      <ChangeCombineIDResult><Type>ChangeCombineID</Type><OldCombineID>10</OldCombineID><NewCombineID>11</NewCombineID></ChangeCombineIDResult>
      <ChangeCombineIDResult><Type>ChangeCombineID</Type><OldCombineID>-1</OldCombineID><NewCombineID>5</NewCombineID></ChangeCombineIDResult>
      <ChangeCombineIDResult><Type>ChangeCombineID</Type><OldCombineID>10</OldCombineID><NewCombineID>12</NewCombineID></ChangeCombineIDResult>
    </ResultList>
  </Item>
  <Item>
    <Name>A_ON_B</Name>
    <ActionType>Combine</ActionType>
    <UseToken />
    <ID1>1</ID1>
    <ID2>2</ID2>
    <ResultList count=""0"" />
  </Item>
</ArrayOfItem>");
			var sys = new AdvSystem ();
			sys.Startup (AdvSystem.AdvSysTargetPlatform.Windows, null, false, AdvSysSettingData.MetaSetting.IgnoreMeta, null);
			var world = new AdvWorld (sys);
			world.CombineMgr.Init (dir, "combine.xml");
			var box = new AdvObject (world.AdvObjectMgr) { mCombineID = 10 };

			Assert.False (world.CombineMgr.IsPossible (new UseAction ("USE_OTHER", box)));
			// Execute reports false, yet the first result (10 -> 11) still takes effect once the
			// queue runs, and the box does not end at 12.
			Assert.False (world.CombineMgr.Execute (new UseAction ("USE_OPEN_BOX", box)));
			world.ComExec.ExecuteQueue ();
			Assert.Equal (11, box.mCombineID);
			// A_ON_B has no results but still makes IDs 2 and 1 combinable, given here in reverse
			// order.
			Assert.True (world.CombineMgr.CanCombine (new AdvObject (world.AdvObjectMgr) { mCombineID = 2 }, new AdvObject (world.AdvObjectMgr) { mCombineID = 1 }));
			sys.Shutdown ();
			Directory.Delete (dir, true);
		}
	}
}
