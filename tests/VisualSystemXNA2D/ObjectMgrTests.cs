/*
 * Exercises the object manager end to end. A temporary 20x10 PNG backs three sprites that collide
 * as rectangles, and the test checks adding them, the reported overlap pairs, affector-driven
 * movement during Process, rendering and removal. The graphics window is disposed by its using
 * block, and the PNG is deleted in finally even when an assertion fails.
 */
using System;
using System.Drawing;
using System.IO;
using Phase.NET.Affectors;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using TELNEREX.Core;
using VisualSystemXNA2D.Core;
using Xunit;

namespace Game.Tests.VisualSystemXNA2D {
	public class ObjectMgrTests {
		[Fact]
		public void AddsProcessesRendersRemovesSpritesAndReportsOverlaps () {
			// The factory is a shared instance, so it is initialized only if nothing has set it up
			// yet.
			if (GfxFactory.Instance == null) {
				GfxFactoryXNA2D.Initialize ();
			}
			// A GUID file name keeps separate runs from writing to the same temp file.
			string png = Path.Combine (Path.GetTempPath (), Guid.NewGuid ().ToString ("N") + ".png");
			using (var bmp = new Bitmap (20, 10)) {
				bmp.Save (png, System.Drawing.Imaging.ImageFormat.Png);
			}
			try {
				using (var w = new GfxWindow (320, 240)) {
					IObjectMgr mgr = GfxFactory.Instance.CreateObjectMgr (w.Gfx);
					IBitmap2D picture = w.Gfx.CreateBitmap (png);
					Func<float, float, SpriteObject> sprite = (_x, _y) => {
						var s = (SpriteObject)GfxFactory.Instance.CreateSpriteObject ();
						s.SetSprite (picture);
						s.X = _x;
						s.Y = _y;
						s.SetCollisionType (CollisionObjectTypes.Rectangle);
						mgr.Add (s);
						return s;
					};
					// a spans x 0..20 and y 0..10, b spans 15..35 and 5..15, so those two overlap,
					// while c at 100,100 touches neither.
					SpriteObject a = sprite (0, 0), b = sprite (15, 5), c = sprite (100, 100);
					Assert.Same (mgr, a.Manager);
					Assert.Equal (4, mgr.AllObjects.Length); // the root and the three sprites

					// a and b (20x10 each) overlap; each pair comes in both orders
					ICollision[] hits = mgr.CalculateCollisionList ();
					Assert.Equal (2, hits.Length);
					Assert.Same (a, hits[0].Object1);
					Assert.Same (b, hits[0].Object2);
					Assert.Same (b, hits[1].Object1);

					// processing runs the sprites' affectors: c moves onto b
					MoveAffector move = c.AddAffector<MoveAffector> ();
					move.Speeds = new Position2D<float> (-80f, -90f);
					move.Active = true;
					// One step of 1.0 with speeds (-80, -90) moves c from (100, 100) to (20, 10),
					// which the next two asserts check.
					mgr.Process (1.0);
					Assert.Equal (20f, c.X);
					Assert.Equal (10f, c.Y);
					Assert.Equal (4, mgr.CalculateCollisionList ().Length); // b-c added, a (0..20) just touches c (20..)
					mgr.Render ();

					// Removing b drops the count from 4 to 3, leaves no overlapping pair, and
					// clears b's parent.
					mgr.Remove (b);
					Assert.Equal (3, mgr.AllObjects.Length);
					Assert.Empty (mgr.CalculateCollisionList ());
					Assert.Null (b.Parent);
				}
			} finally {
				File.Delete (png);
			}
		}
	}
}
