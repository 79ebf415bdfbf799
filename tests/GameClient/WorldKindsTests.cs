/*
 * Checks content of 160_ROOM_1 in ItemGame sessions. This covers the chapter title effect, the
 * room's ambience sound and its horizon pan, a gun with its ammunition, a monster's drops, a
 * decoration, a big sign and the companion. Reads of effect lists, text objects, sounds and
 * sprites go through On, which runs them inside App.Win.Invoke and returns the result.
 * ArmedInTheHall is the shared start for the combat tests. It leaves the player in the hall with
 * the gun and ammunition picked up.
 */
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
		/// <summary>
		/// Passes the Func to Invoke and casts the returned object back to T.
		/// </summary>
		static T On<T> (ItemGame _g, Func<T> _f) { return (T)_g.Run.App.Win.Invoke (_f); }

		static void Through (ItemGame _g, string _door, string _room) {
			_g.ClickOn (_g.Obj<AdvObject> (_door));
			// Arrival is read from the player's WorldPosition. A frame follows, so the new room is
			// set up before the next step.
			GameRun.Until (() => _g.World.ActualPlayer.WorldPosition.PositionToken == _room, _room);
			_g.Run.Frame ();
		}

		static List<Effect> Effects (ItemGame _g) {
			// The list is copied with ToList inside the invoke, so the caller works on a snapshot.
			return On (_g, () => ((IEnumerable<Effect>)typeof (Director).GetField ("mEffects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (_g.World.VisDefaultContextRef.Director)).ToList ());
		}

		[Fact]
		public void TheHallShowsTheChapterAndItsTitlePansAndPlaysItsAmbienceWhileThePlayerIsIn () {
			using (var g = new ItemGame ()) {
				Through (g, "100_DOOR_1_TO_2", "100_ROOM_2");
				Through (g, "160_DOOR_2_TO_160", "160_ROOM_1");	// the door's open effect is the chapter title of effect.xml
				// Single: the door must have started exactly one chapter title.
				var title = Effects (g).OfType<FxChapterTitle> ().Single ();
				Assert.Equal (new[] { "- Chapter two - ", "The long hall" }, title.SubEffects.OfType<FxText2D> ().Select (t => t.Text));
				Assert.Contains (On (g, () => g.World.VisDefaultContextRef.ObjMgr.AllObjects.OfType<ITextObject> ().Select (t => t.Text).ToList ()), t => t == "The long hall");

				// mSounds is the private sound map of the FSLSoundManager singleton.
				var sounds = (IDictionary)typeof (FSLOgreCS.FSLSoundManager).GetField ("mSounds", BindingFlags.NonPublic | BindingFlags.Instance).GetValue (FSLOgreCS.FSLSoundManager.Instance);
				// True while any sound whose name contains "RES_SOUND_AMBIENCE_160" is playing.
				Func<bool> ambience = () => On (g, () => sounds.Values.Cast<FSLOgreCS.FSLSoundObject> ().Any (s => s.Name.Contains ("RES_SOUND_AMBIENCE_160") && s.IsPlaying ()));
				Assert.True (ambience ());

				// The horizon sprite of the hall's only VisualTypeObjectRoom visual.
				var horizon = (ISpriteObject)typeof (VisualTypeObjectRoom).GetField ("mHorizonSprite", BindingFlags.NonPublic | BindingFlags.Instance)
					.GetValue (g.World.AdvObjectMgr.GetRoomForToken ("160_ROOM_1").Visuals.OfType<VisualTypeObjectRoom> ().Single ());
				// The pan is seen once the horizon's X has gone below 0.
				GameRun.Until (() => horizon.X < 0, "the room to pan");
				Assert.True (g.World.IsPanning);
				g.Run.ClickAt (500, 700);	// a click skips to the pan's end
				g.Run.Frame ();
				Assert.False (g.World.IsPanning);
				// After the skip, the horizon stands at its end, X -1024.
				Assert.Equal (1024 - 2048, horizon.X);
				GameRun.Until (() => title.IsDone, "the chapter title to end");

				Through (g, "160_DOOR_160_TO_2", "100_ROOM_2");
				// Going back to room 2 must stop the ambience.
				GameRun.Until (() => !ambience (), "the ambience to end");
			}
		}

		// into the hall, a click skipping its pan; the gun and its two bullets picked up
		static ItemGame ArmedInTheHall () {
			var g = new ItemGame ();
			Through (g, "100_DOOR_1_TO_2", "100_ROOM_2");
			Through (g, "160_DOOR_2_TO_160", "160_ROOM_1");
			g.Run.ClickAt (500, 700);
			g.PickUp ("160_WEAPON_GUN", "160_AMMO");
			return g;
		}

		static void Shoot (ItemGame _g, AdvObjectMonster _m) {
			// The click that attacks waits until the monster is Living and until the figure's
			// Midenor_CheckCombatStartPossible allows a start.
			GameRun.Until (() => _m.LivingStateValue == AdvObjectLiving.LivingState.Living && _g.Figur.Midenor_CheckCombatStartPossible (), "an attack to be possible");
			CombatGame.ClickObject (_g.Run, _g.World, _m.Token);
		}

		[Fact]
		public void AmmunitionIsFittedToTheGunAndUsedUpAndEmoticDecorationAndBigSignShow () {
			using (var g = ArmedInTheHall ()) {
				var gun = g.Obj<AdvObjectItemWaffe> ("160_WEAPON_GUN");
				var ammo = g.Obj<AdvObjectItemAmmunition> ("160_AMMO");
				var monster = g.Obj<AdvObjectMonster> ("160_MONSTER_1");
				Func<string[]> lines = () => On (g, () => g.World.VisDefaultContextRef.TxtLineMgr.ScreenTextLineList.Select (l => l.Text).ToArray ());
				Assert.Same (gun, g.Figur.mEquipment.GetEquippedWaffePrimary ());
				Assert.Same (ammo, gun.mAmmunitionObjectLink.LinkedObject);
				Assert.Contains ("Ammunition loaded.", lines ());
				// Each shot must take 30. Life falls to 70 after the first shot and to 40 after
				// the second.
				foreach (float life in new[] { 70f, 40f }) {
					Shoot (g, monster);
					GameRun.Until (() => monster.LifeValue.LifePoints == life, "a shot's damage");
				}
				// Two shots use up the ammunition, and the item leaves the figure's container.
				Assert.DoesNotContain (ammo, g.Figur.Container.ContainerList);
				Shoot (g, monster);
				Assert.Contains ("No ammunition left.", lines ());
				// The third shot is refused. After a short wait, the life must still be 40.
				System.Threading.Thread.Sleep (300);
				Assert.Equal (40f, monster.LifeValue.LifePoints);

				g.PickUp ("160_ITEM_EMOTIC");
				Assert.Same (g.Figur, g.Obj<AdvObject> ("160_ITEM_EMOTIC").ContainerParent);
				var deco = g.Obj<AdvObject> ("160_DECORATION");
				Assert.Single (deco.Visuals);
				Assert.Null (CombatGame.ButtonOf (deco));	// shown, not to be clicked
				var sign = g.Obj<AdvObject> ("160_SIGN_BIG");
				Assert.True (sign.Visuals.OfType<VisualTypeObjectSignBig> ().Single ().IsShowing);
				g.ClickOn (sign);
				// The info window shows the sign's text token as it stands.
				Assert.Equal ("TXT_160_SIGN_BIG", g.Figur.FindDynamicVisualOfType<VisualTypeObjectInfoWindow2D> ().InfoWindow.Text);
			}
		}

		[Fact]
		public void TheKilledMonsterDropsOneEntryOfItsRandomListAndAnNPC () {
			using (var g = ArmedInTheHall ()) {
				Shoot (g, g.Obj<AdvObjectMonster> ("160_MONSTER_2"));	// 30 against its 20 life
				// The monster counts as removed once its token is no longer registered.
				GameRun.Until (() => !g.World.AdvObjectMgr.CheckTokenRegistered ("160_MONSTER_2"), "the monster to be removed");
				// Collects the template tokens of the room's objects, leaving out the emotic item
				// and anything without a template reference.
				var dropped = g.World.AdvObjectMgr.GetRoomForToken ("160_ROOM_1").Container.ContainerList.Cast<AdvObject> ()
					.Where (o => o.Token != "160_ITEM_EMOTIC" && o.mTemplateObjectReference != null).Select (o => o.mTemplateObjectReference.Token).ToList ();
				// Exactly one entry of the random list, either the coin or the emotic, plus the
				// dropped NPC.
				Assert.Single (dropped, t => t == "TMPL_ITEM_COIN" || t == "TMPL_160_EMOTIC");
				Assert.Single (dropped, t => t == "TMPL_160_NPC");
			}
		}

		[Fact]
		public void TheCompanionTravelsInThePlayersContainerShownInItsStateBoxNotInTheInventory () {
			using (var g = new ItemGame ()) {
				var companion = g.Figur.Container.ContainerList.OfType<AdvObjectCompanion> ().Single ();
				Func<bool> shown = () => On (g, () => {
					// Shown means the figure's state box holds exactly one sprite, and that sprite
					// is among the default context's objects.
					var sprites = (IList<ISpriteObject>)typeof (VisualTypeObjectCompanionStateBox).GetField ("mSpriteList", BindingFlags.NonPublic | BindingFlags.Instance)
						.GetValue (g.Figur.Visuals.OfType<VisualTypeObjectCompanionStateBox> ().Single ());
					return sprites.Count == 1 && g.World.VisDefaultContextRef.ObjMgr.AllObjects.Contains (sprites[0]);
				});
				Assert.True (shown ());
				Through (g, "100_DOOR_1_TO_2", "100_ROOM_2");
				Assert.True (shown ());
				g.Run.Key (Microsoft.Xna.Framework.Input.Keys.I);
				// No line of the inventory list may carry the companion as its Tag.
				Assert.DoesNotContain (((Phase.NET.GUI.ListBox)g.InvWidget ("_InvList")).Items, i => i.Tag == companion);
			}
		}
	}
}
