/*
 * Tests picking up, equipping, using and combining items, as well as locked doors, the automat,
 * the search box, info windows and room triggers, by playing in the start rooms. ItemGame starts a
 * new game through the menu, skips the cutscene and waits for the Running state. It then offers
 * helpers that find an object's 2D button, click it or hold the mouse on it, and drive the
 * inventory screen through its private widget table. Each helper ends with frames, so the game has
 * handled the input before the test reads the world. Results that take time are polled with
 * GameRun.Until, one frame per poll.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using GameClient.Frames;
using GameClient.Modules;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using Phase.NET.GUI;
using Phase.NET.Common;
using Phase.NET.Modules;
using Phase.NET.GUI.Helper;
using ObneZa.Visual2D;
using VisualSystemXNA2D.Visual;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	// a new game started through the main menu, its world as the game runs it
	class ItemGame : IDisposable {
		/// <summary>
		/// Owns the game run; Dispose passes straight to it.
		/// </summary>
		public readonly GameRun Run;
		public readonly FrameGame Game;

		public ItemGame () {
			Run = new GameRun ("-nointro");
			Run.Click (Run.TopWindow.FindWidget ("TXTSYSTEM_MENU_NEWGAME"));
			GameRun.Until (() => Run.State == ClientState.Game, "the game state");
			var mgr = (ClientStateManager)typeof (MainApp).GetField ("mStateMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (Run.App);
			// The frame is fetched before Space is pressed, so the wait below can read its state.
			Game = (FrameGame)mgr.GetState (ClientState.Game);
			Run.Key (Keys.Space);	// skips the cutscene
			GameRun.Until (() => Game.GameState == FrameGame.eGameState.Running, "the game to run");
		}

		public AdvWorld World { get { return Game.AdvWorld; } }
		public AdvObjectFigur Figur { get { return World.ActualPlayer.Figur; } }
		/// <summary>
		/// Looks the object up by token and casts it; the cast throws if the object is of another
		/// type.
		/// </summary>
		public T Obj<T> (string _token) where T : AdvObject { return (T)World.AdvObjectMgr.GetAdvObject (_token); }

		// the button of the object's 2D visual
		public Button ButtonOf (AdvObject _obj) {
			foreach (var vis in _obj.Visuals) {
				// Climbs each visual's type chain looking for a field named mButton; the first
				// visual holding a non-null one gives the button, with no check of the button's
				// Tag.
				for (var t = vis.GetType (); t != null; t = t.BaseType) {
					var f = t.GetField ("mButton", BindingFlags.NonPublic | BindingFlags.Instance);
					if (f != null && f.GetValue (vis) != null) { return (Button)f.GetValue (vis); }
				}
			}
			// Throws instead of returning null, so a missing button fails the test here.
			throw new Exception ("no button on " + _obj.Token);
		}

		public void ClickOn (AdvObject _obj) {
			Run.Click (ButtonOf (_obj));
			// Click already waits for frames; the extra frame gives the game another round to
			// apply what the click started.
			Run.Frame ();
		}

		public void PickUp (params string[] _tokens) {
			// Objects are clicked in the order given, which matters where the first item of a kind
			// is equipped as it comes.
			foreach (var t in _tokens) { ClickOn (Obj<AdvObject> (t)); }
		}

		public VisualTypeObjectFigurInventoryScreen2D Inventory { get { return Figur.FindDynamicVisualOfType<VisualTypeObjectFigurInventoryScreen2D> (); } }

		// a widget of the inventory screen by its layout name
		public Widget InvWidget (string _name) {
			// The inventory's private widget table, read by reflection; keys are compared through
			// ToString, so their type does not matter.
			var widgets = (IDictionary)typeof (VisualTypeObjectFigurInventoryScreen2D).GetField ("mWidgets", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (Inventory);
			foreach (DictionaryEntry e in widgets) {
				if (e.Key.ToString () == _name) { return (Widget)e.Value; }
			}
			throw new Exception ("no inventory widget " + _name);
		}

		// clicks the item's line in the inventory list, then the button
		public void InvDo (AdvObject _item, string _button) {
			var list = (ListBox)InvWidget ("_InvList");
			// First throws if the item has no line in the list.
			var li = list.Items.First (i => i.Tag == _item);
			Run.Click (li);
			// Confirms the click selected this item's line before the button acts on it.
			Assert.Same (_item, ((ListBoxItem)list.SelectedItem).Tag);
			Run.Click (InvWidget (_button));
			Run.Frame ();
		}

		// presses or lets go of the left mouse button over the object's button
		public void Mouse (AdvObject _obj, bool _down) {
			var a = ButtonOf (_obj).AbsoluteArea;
			int x = (int)(a.X + a.Width / 2), y = (int)(a.Y + a.Height / 2);
			Run.App.Win.BeginInvoke ((Action)(() => {
				Run.App.EventQ.Add (new MouseMoveEvent (x, y));
				// Only a press or a release is queued, so a test can keep the button held across
				// several frames.
				Run.App.EventQ.Add (_down ? (EventBase)new MouseDownEvent (x, y, KeyCodes.LBtn) : new MouseUpEvent (x, y, KeyCodes.LBtn));
			}));
			Run.Frame ();
			// Two rounds of frames let the game handle the event and the state change that follows
			// from it.
			Run.Frame ();
		}

		// clicks the door and waits for the room behind it
		public void GoThrough (string _door) {
			ClickOn (Obj<AdvObject> (_door));
			// The room is read after the click; the loop runs a frame on each poll until the
			// player's position token differs from it.
			string room = World.ActualPlayer.WorldPosition.PositionToken;
			GameRun.Until (() => { Run.Frame (); return World.ActualPlayer.WorldPosition.PositionToken != room; }, "the room behind " + _door);
			Run.Frame ();
		}

		public void Dispose () { Run.Dispose (); }
	}

	public class ItemTests {
		[Fact]
		public void PickingUpMovesTheItemIntoTheContainerAndTheSecondStacks () {
			using (var g = new ItemGame ()) {
				var coin1 = g.Obj<AdvObjectItem> ("100_ITEM_COIN_1");
				var coin2 = g.Obj<AdvObjectItem> ("100_ITEM_COIN_2");
				// Both coins start in the start room.
				Assert.Same (g.World.AdvObjectMgr.GetRoomForToken ("100_ROOM_1_GAMESTART"), coin1.ContainerParent);

				g.ClickOn (coin1);
				Assert.Same (g.Figur, coin1.ContainerParent);
				// Once picked up, the coin belongs to the figure and has no room position.
				Assert.True (coin1.RoomPos.IsNowhere);

				g.ClickOn (coin2);
				// The second coin merges into the first one's stack: the count is 2, and the
				// second is marked for deletion or already unregistered.
				Assert.Equal (2, coin1.mItemStack.StackCount);
				Assert.True (coin2.mDeleteMark || g.World.AdvObjectMgr.GetAdvObject ("100_ITEM_COIN_2") == null);
				// Only one item object remains in the figure's container after the merge.
				Assert.Single (g.Figur.Container.ContainerList, o => o is AdvObjectItem);
			}
		}
	
		[Fact]
		public void TheInventoryOpensEquipsUsesStartsACombineAndCloses () {
			using (var g = new ItemGame ()) {
				// Pickup order decides what is equipped on pickup: the sword before the axe, and
				// the armour before the helmet.
				g.PickUp ("100_ITEM_SWORD", "100_ITEM_AXE", "100_ITEM_ARMOUR", "100_ITEM_HELMET", "100_ITEM_SKILL", "100_ITEM_POTION", "100_ITEM_STICK");
				var eq = g.Figur.mEquipment;
				Assert.Same (g.Obj<AdvObject> ("100_ITEM_SWORD"), eq.GetEquippedWaffePrimary ());	// the first ones are equipped as they come
				Assert.Same (g.Obj<AdvObject> ("100_ITEM_ARMOUR"), eq.GetEquippedRustung ());

				g.Run.Key (Keys.I);
				Assert.True (g.Inventory.IsVisible);
				g.InvDo (g.Obj<AdvObject> ("100_ITEM_AXE"), "_InvEquip");
				// Equipping the axe replaces the sword as primary weapon, and the helmet then
				// takes the armour's slot.
				Assert.Same (g.Obj<AdvObject> ("100_ITEM_AXE"), eq.GetEquippedWaffePrimary ());
				g.InvDo (g.Obj<AdvObject> ("100_ITEM_HELMET"), "_InvEquip");
				Assert.Same (g.Obj<AdvObject> ("100_ITEM_HELMET"), eq.GetEquippedRustung ());
				g.InvDo (g.Obj<AdvObject> ("100_ITEM_SKILL"), "_InvEquip");
				Assert.Same (g.Obj<AdvObject> ("100_ITEM_SKILL"), eq.GetEquippedSKill (AdvEquipment.SkillAccess.Primary));

				var potion = g.Obj<AdvObject> ("100_ITEM_POTION");
				g.InvDo (potion, "_InvUse");	// its use-script shows the info window, its heal modifier goes on the player
				// Using the potion adds a living-change modifier object to the figure's container.
				Assert.Contains (g.Figur.Container.ContainerList, o => o is AdvObjectModLivingChange);
				Assert.Equal ("TXT_INFO_POTION", g.Figur.FindDynamicVisualOfType<VisualTypeObjectInfoWindow2D> ().InfoWindow.Text);
				Assert.False (g.Inventory.IsVisible);	// the info window takes the inventory's place
				g.Run.Click (GameRun.Children (g.Run.TopWindow).OfType<Button> ().First ());	// closes the info window
				g.Run.Key (Keys.I);

				g.InvDo (g.Obj<AdvObject> ("100_ITEM_STICK"), "_InvCombineOk");
				// InputState is a private property and its value is compared by name, so the test
				// does not need the enum's type.
				Assert.Equal ("InCombine", typeof (VisualTypeObjectFigurInventoryScreen2D).GetProperty ("InputState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (g.Inventory).ToString ());

				g.Run.Key (Keys.I);
				Assert.False (g.Inventory.IsVisible);
			}
		}
	
		[Fact]
		public void TabAndBackspaceSwitchTheEquippedWeaponsAndSkillsAndSpaceUsesTheSkill () {
			using (var g = new ItemGame ()) {
				g.PickUp ("100_ITEM_SWORD", "100_ITEM_AXE", "100_ITEM_SKILL", "100_ITEM_SKILL_2");
				AdvObject sword = g.Obj<AdvObject> ("100_ITEM_SWORD"), axe = g.Obj<AdvObject> ("100_ITEM_AXE");
				AdvObject skill = g.Obj<AdvObject> ("100_ITEM_SKILL"), skill2 = g.Obj<AdvObject> ("100_ITEM_SKILL_2");
				var eq = g.Figur.mEquipment;
				g.Run.Key (Keys.I);
				g.InvDo (skill, "_InvEquip");
				g.Run.Key (Keys.I);
				g.Run.Key (Keys.Back);	// the skill goes to the second slot
				g.Run.Key (Keys.I);
				g.InvDo (skill2, "_InvEquip");
				g.Run.Key (Keys.I);
				// With the first skill moved aside, equipping skill2 fills the primary slot.
				Assert.Same (skill2, eq.GetEquippedSKill (AdvEquipment.SkillAccess.Primary));
				Assert.Same (skill, eq.GetEquippedSKill (AdvEquipment.SkillAccess.Secondary));

				// Backspace swaps the two skill slots.
				g.Run.Key (Keys.Back);
				Assert.Same (skill, eq.GetEquippedSKill (AdvEquipment.SkillAccess.Primary));
				Assert.Same (skill2, eq.GetEquippedSKill (AdvEquipment.SkillAccess.Secondary));

				// The sword and axe were equipped as they were picked up, first as primary and
				// second as secondary; Tab then swaps them.
				Assert.Same (sword, eq.GetEquippedWaffePrimary ());
				Assert.Same (axe, eq.GetEquippedWaffeSecondary ());
				g.Run.Key (Keys.Tab);
				Assert.Same (axe, eq.GetEquippedWaffePrimary ());
				Assert.Same (sword, eq.GetEquippedWaffeSecondary ());

				// Space uses the primary skill: the healing device puts its modifier on the player, each costs its action points
				g.Run.Key (Keys.Space);
				Assert.Contains (g.Figur.Container.ContainerList, o => o is AdvObjectModLivingChange);
				g.Run.Key (Keys.Back);
				g.Run.Key (Keys.Space);
				// After Backspace the second skill is used; the assert fixes the action points
				// left after both uses at 80.
				Assert.Equal (80f, g.Figur.ActionValue.LifePoints);
			}
		}

		[Fact]
		public void CombiningAListedPairRunsItsResultsAndAnUnlistedPairIsRefused () {
			using (var g = new ItemGame ()) {
				g.PickUp ("100_ITEM_POTION", "100_ITEM_STICK", "100_ITEM_STONE");
				AdvObject potion = g.Obj<AdvObject> ("100_ITEM_POTION"), stick = g.Obj<AdvObject> ("100_ITEM_STICK"), stone = g.Obj<AdvObject> ("100_ITEM_STONE");
				g.Run.Key (Keys.I);
				g.InvDo (stick, "_InvCombineOk");
				g.InvDo (potion, "_InvCombineOk");	// not in combine.xml
				// The refused pair leaves the stick in the container and puts the refusal line on
				// screen.
				Assert.Contains (stick, g.Figur.Container.ContainerList);
				Assert.Contains (g.World.VisDefaultContextRef.TxtLineMgr.ScreenTextLineList, l => l.Text == "That does not go together.");

				g.InvDo (stone, "_InvCombineOk");
				// The wait ends when the stone leaves the container; then the stick must also be
				// gone, and one staff from TMPL_ITEM_STAFF must lie on the ground in the start
				// room.
				GameRun.Until (() => { g.Run.Frame (); return !g.Figur.Container.ContainerList.Contains (stone); }, "the combine's results");
				Assert.DoesNotContain (stick, g.Figur.Container.ContainerList);
				var staff = g.World.AdvObjectMgr.GetRoomForToken ("100_ROOM_1_GAMESTART").Container.ContainerList.OfType<AdvObjectItem> ()
					.Single (o => o.GetTemplateObjectReferenceToken () == "TMPL_ITEM_STAFF");
				Assert.Equal (OnGroundBehavior.ActualPlace.Onground, staff.mOngroundStatus.mActualPlaceValue);
			}
		}
	
		[Fact]
		public void ItemsInTheBagStayThereWhenThePlayerComesBackAndThePotionIsUsedUp () {
			using (var g = new ItemGame ()) {
				g.PickUp ("100_ITEM_POTION", "100_ITEM_STICK", "100_ITEM_STONE");
				AdvObject potion = g.Obj<AdvObject> ("100_ITEM_POTION"), stick = g.Obj<AdvObject> ("100_ITEM_STICK"), stone = g.Obj<AdvObject> ("100_ITEM_STONE");
				g.GoThrough ("100_DOOR_1_TO_2");
				g.GoThrough ("100_DOOR_2_TO_1");
				var room = g.World.AdvObjectMgr.GetRoomForToken ("100_ROOM_1_GAMESTART");
				// After leaving through one door and coming back through the other, all three
				// items are still held by the figure.
				Assert.All (new[] { potion, stick, stone }, o => Assert.Same (g.Figur, o.ContainerParent));

				// Life is set to 50 so the healing shows as a rise above it.
				g.Figur.LifeValue.LifePoints = 50;
				g.Run.Key (Keys.I);
				g.InvDo (potion, "_InvUse");
				g.Run.Click (GameRun.Children (g.Run.TopWindow).OfType<Button> ().First ());	// closes the info window
				// The wait needs both the heal and the potion's removal; after that the manager no
				// longer knows the potion's token.
				GameRun.Until (() => { g.Run.Frame (); return g.Figur.LifeValue.LifePoints > 50 && !g.Figur.Container.ContainerList.Contains (potion); }, "the potion healing and used up");
				Assert.Null (g.World.AdvObjectMgr.GetAdvObject ("100_ITEM_POTION"));

				g.Run.Key (Keys.I);
				g.InvDo (stick, "_InvCombineOk");
				g.InvDo (stone, "_InvCombineOk");
				GameRun.Until (() => { g.Run.Frame (); return !g.Figur.Container.ContainerList.Contains (stone) && !g.Figur.Container.ContainerList.Contains (stick); }, "the combine's results");
				// The combine's result lands in the room: one staff, and neither the stick nor the
				// stone.
				Assert.DoesNotContain (stick, room.Container.ContainerList);
				Assert.DoesNotContain (stone, room.Container.ContainerList);
				Assert.Single (room.Container.ContainerList.OfType<AdvObjectItem> (), o => o.GetTemplateObjectReferenceToken () == "TMPL_ITEM_STAFF");
			}
		}

		[Fact]
		public void TheMatchingKeyUnlocksTheLockedDoorAndWithoutItItStaysLocked () {
			using (var g = new ItemGame ()) {
				var door = g.Obj<AdvObjectDoor> ("100_DOOR_1_TO_3");
				var doorLock = g.Obj<AdvObjectModLock> ("100_LOCK_DOOR_1_TO_3");
				g.ClickOn (door);
				// Without the key the click leaves the lock Locked, shows the message and keeps
				// the player in the start room.
				Assert.Equal (GameLock.LockState.Locked, doorLock.mLockObject.mLockState);
				Assert.Contains (g.World.VisDefaultContextRef.TxtLineMgr.ScreenTextLineList, l => l.Text == "It is locked. You need a key.");
				Assert.Equal ("100_ROOM_1_GAMESTART", g.World.ActualPlayer.WorldPosition.PositionToken);

				g.PickUp ("100_ITEM_KEY");
				g.ClickOn (door);
				// With the key held, the first click only unlocks the door; the second click walks
				// through it.
				Assert.Equal (GameLock.LockState.Open, doorLock.mLockObject.mLockState);
				g.ClickOn (door);
				GameRun.Until (() => { g.Run.Frame (); return g.World.ActualPlayer.WorldPosition.PositionToken == "100_ROOM_3"; }, "the room behind the door");
			}
		}
	
		[Fact]
		public void TheAutomatSellsForItsPriceAndRefusesTooLittleMoney () {
			using (var g = new ItemGame ()) {
				var automat = g.Obj<AdvObjectAutomat> ("100_AUTOMAT");
				g.PickUp ("100_ITEM_MONEY");
				Assert.Equal (10, g.Figur.mMoneyValue);
				g.ClickOn (automat);
				// The money goes from 10 to 2, so the automat charged 8.
				Assert.Equal (2, g.Figur.mMoneyValue);
				Assert.Equal ("Money: 2", g.InvWidget ("_InvMoneyText").Text);	// the inventory shows it paid
				Assert.Single (g.Figur.Container.ContainerList.OfType<AdvObjectItem> (), o => o.GetTemplateObjectReferenceToken () == "TMPL_ITEM_POTION" && o.mActive);	// active: the inventory lists it

				g.ClickOn (automat);
				// With 2 left, which is below the price, the second click changes neither the
				// money nor the number of potions.
				Assert.Equal (2, g.Figur.mMoneyValue);
				Assert.Single (g.Figur.Container.ContainerList.OfType<AdvObjectItem> (), o => o.GetTemplateObjectReferenceToken () == "TMPL_ITEM_POTION");
			}
		}
	
		[Fact]
		public void HoldingOnTheSearchBoxSearchesDropsItsListAndRunsItsUseScriptLettingGoEarlyInterrupts () {
			using (var g = new ItemGame ()) {
				var box = g.Obj<AdvObjectSearchBox> ("100_SEARCHBOX");
				g.Mouse (box, true);
				// The press starts the search, and letting go before it finishes puts it back to
				// Waiting.
				Assert.Equal (SearchBox.SearchState.Searching, box.SearchBoxValue.mSearchState);
				g.Mouse (box, false);
				Assert.Equal (SearchBox.SearchState.Waiting, box.SearchBoxValue.mSearchState);

				var room = g.World.AdvObjectMgr.GetRoomForToken ("100_ROOM_1_GAMESTART");
				g.Mouse (box, true);
				// The second press is held while the loop polls with frames until the search
				// reports finished; the search box's drop list then lies in the room.
				GameRun.Until (() => { g.Run.Frame (); return box.SearchBoxValue.CheckSearchFinished (); }, "the search to end");
				g.Run.Frame ();
				Assert.Contains (room.Container.ContainerList.OfType<AdvObjectItem> (), o => o.GetTemplateObjectReferenceToken () == "TMPL_ITEM_COIN");
				Assert.Contains (room.Container.ContainerList.OfType<AdvObjectItem> (), o => o.GetTemplateObjectReferenceToken () == "TMPL_ITEM_MONEY");
				Assert.Equal ("TXT_INFO_SEARCHBOX", g.Figur.FindDynamicVisualOfType<VisualTypeObjectInfoWindow2D> ().InfoWindow.Text);
			}
		}
	
		[Fact]
		public void ClickingShowsTheSignsTextAndTheInformationWindowWithItsActions () {
			using (var g = new ItemGame ()) {
				var info = g.Figur.FindDynamicVisualOfType<VisualTypeObjectInfoWindow2D> ().InfoWindow;
				g.ClickOn (g.Obj<AdvObject> ("100_SIGN"));
				Assert.True (info.IsVisible);
				// The sign's click opens the info window with TXT_SIGN_START, and its first button
				// closes it.
				Assert.Equal ("TXT_SIGN_START", info.Text);
				g.Run.Click (GameRun.Children (g.Run.TopWindow).OfType<Button> ().First ());

				var book = g.Obj<AdvObject> ("100_ITEM_BOOK");
				g.ClickOn (book);
				// Clicking the book opens a window with its description label and a Pick up
				// button; Single throws unless exactly one button has that text.
				var pickUp = GameRun.Children (g.Run.TopWindow).OfType<Button> ().Single (b => b.Text == "Pick up");
				Assert.Contains (GameRun.Children (g.Run.TopWindow).OfType<Label> (), l => l.Text == "An old log book of the armada.");
				g.Run.Click (pickUp);
				g.Run.Frame ();
				Assert.Same (g.Figur, book.ContainerParent);
			}
		}

		[Fact]
		public void EnteringTheRoomRunsItsTriggersUseScriptOnce () {
			using (var g = new ItemGame ()) {
				Func<global::ObneZa.Storyengine.InfoWindowGUI> info = () => g.Figur.FindDynamicVisualOfType<VisualTypeObjectInfoWindow2D> ().InfoWindow;
				// Goes through the door and reports whether the info window is visible afterwards.
				Func<string, bool> through = (_door) => { g.GoThrough (_door); return info ().IsVisible; };
				g.PickUp ("100_ITEM_KEY");
				g.ClickOn (g.Obj<AdvObject> ("100_DOOR_1_TO_3"));	// unlocks it
				Assert.True (through ("100_DOOR_1_TO_3"));
				// The first entry into room 3 shows the trigger's text; after the window is
				// closed, going back and entering again must not show it a second time.
				Assert.Equal ("TXT_INFO_TRIGGER_ROOM_3", info ().Text);
				g.Run.Click (GameRun.Children (g.Run.TopWindow).OfType<Button> ().First ());
				Assert.False (through ("100_DOOR_3_TO_1"));
				Assert.False (through ("100_DOOR_1_TO_3"));
			}
		}
	}
}
