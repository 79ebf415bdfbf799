using System;
using System.Linq;
using System.Reflection;
using GameClient.Frames;
using GameClient.Modules;
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using Phase.NET.GUI;
using Xunit;
using Keys = Microsoft.Xna.Framework.Input.Keys;

namespace Game.Tests.GameClient {
	// a new game started through the main menu, its world as the game runs it
	class ItemGame : IDisposable {
		public readonly GameRun Run;
		public readonly FrameGame Game;

		public ItemGame () {
			Run = new GameRun ("-nointro");
			Run.Click (Run.TopWindow.FindWidget ("TXTSYSTEM_MENU_NEWGAME"));
			GameRun.Until (() => Run.State == ClientState.Game, "the game state");
			var mgr = (ClientStateManager)typeof (MainApp).GetField ("mStateMgr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (Run.App);
			Game = (FrameGame)mgr.GetState (ClientState.Game);
			Run.Key (Keys.Space);	// skips the cutscene
			GameRun.Until (() => Game.GameState == FrameGame.eGameState.Running, "the game to run");
		}

		public AdvWorld World { get { return Game.AdvWorld; } }
		public AdvObjectFigur Figur { get { return World.ActualPlayer.Figur; } }
		public T Obj<T> (string _token) where T : AdvObject { return (T)World.AdvObjectMgr.GetAdvObject (_token); }

		// the button of the object's 2D visual
		public Button ButtonOf (AdvObject _obj) {
			foreach (var vis in _obj.Visuals) {
				for (var t = vis.GetType (); t != null; t = t.BaseType) {
					var f = t.GetField ("mButton", BindingFlags.NonPublic | BindingFlags.Instance);
					if (f != null && f.GetValue (vis) != null) { return (Button)f.GetValue (vis); }
				}
			}
			throw new Exception ("no button on " + _obj.Token);
		}

		public void ClickOn (AdvObject _obj) {
			Run.Click (ButtonOf (_obj));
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
				Assert.Same (g.World.AdvObjectMgr.GetRoomForToken ("100_ROOM_1_GAMESTART"), coin1.ContainerParent);

				g.ClickOn (coin1);
				Assert.Same (g.Figur, coin1.ContainerParent);
				Assert.True (coin1.RoomPos.IsNowhere);

				g.ClickOn (coin2);
				Assert.Equal (2, coin1.mItemStack.StackCount);
				Assert.True (coin2.mDeleteMark || g.World.AdvObjectMgr.GetAdvObject ("100_ITEM_COIN_2") == null);
				Assert.Single (g.Figur.Container.ContainerList, o => o is AdvObjectItem);
			}
		}
	}
}
