using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObneZa.AdvObjects;
using ObneZa.FxSystem;
using ObneZa.Visual2D;
using Phase.NET.GfxBase;
using Xunit;

namespace Game.Tests.GameClient {
	// the item kinds, drop lists, room effects and companions of the long hall 160_ROOM_1 behind room 2
	public class WorldKindsTests {
		static T On<T> (ItemGame _g, Func<T> _f) { return (T)_g.Run.App.Win.Invoke (_f); }

		static void Through (ItemGame _g, string _door, string _room) {
			_g.ClickOn (_g.Obj<AdvObject> (_door));
			GameRun.Until (() => _g.World.ActualPlayer.WorldPosition.PositionToken == _room, _room);
			_g.Run.Frame ();
		}

		static List<Effect> Effects (ItemGame _g) {
			return On (_g, () => ((IEnumerable<Effect>)typeof (Director).GetField ("mEffects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (_g.World.VisDefaultContextRef.Director)).ToList ());
		}

		[Fact]
		public void TheHallShowsTheChapterAndItsTitlePansAndPlaysItsAmbienceWhileThePlayerIsIn () {
			using (var g = new ItemGame ()) {
				Through (g, "100_DOOR_1_TO_2", "100_ROOM_2");
				Through (g, "160_DOOR_2_TO_160", "160_ROOM_1");	// the door's open effect is the chapter title of effect.xml
				var title = Effects (g).OfType<FxChapterTitle> ().Single ();
				Assert.Equal (new[] { "- Chapter two - ", "The long hall" }, title.SubEffects.OfType<FxText2D> ().Select (t => t.Text));
				Assert.Contains (On (g, () => g.World.VisDefaultContextRef.ObjMgr.AllObjects.OfType<ITextObject> ().Select (t => t.Text).ToList ()), t => t == "The long hall");

				var sounds = (IDictionary)typeof (FSLOgreCS.FSLSoundManager).GetField ("mSounds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (FSLOgreCS.FSLSoundManager.Instance);
				Func<bool> ambience = () => On (g, () => sounds.Values.Cast<FSLOgreCS.FSLSoundObject> ().Any (s => s.Name.Contains ("RES_SOUND_AMBIENCE_160") && s.IsPlaying ()));
				Assert.True (ambience ());

				var horizon = (ISpriteObject)typeof (VisualTypeObjectRoom).GetField ("mHorizonSprite", BindingFlags.NonPublic | BindingFlags.Instance)
					.GetValue (g.World.AdvObjectMgr.GetRoomForToken ("160_ROOM_1").Visuals.OfType<VisualTypeObjectRoom> ().Single ());
				GameRun.Until (() => horizon.X < 0, "the room to pan");
				Assert.True (g.World.IsPanning);
				g.Run.ClickAt (500, 700);	// a click skips to the pan's end
				g.Run.Frame ();
				Assert.False (g.World.IsPanning);
				Assert.Equal (1024 - 2048, horizon.X);
				GameRun.Until (() => title.IsDone, "the chapter title to end");

				Through (g, "160_DOOR_160_TO_2", "100_ROOM_2");
				GameRun.Until (() => !ambience (), "the ambience to end");
			}
		}
	}
}
