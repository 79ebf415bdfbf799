/*
 * Tests four affectors on an IObjectBase built from fakes whose property getters and setters read
 * and write plain fields of Obj, so each assertion reads the field the affector changed. Process
 * takes elapsed seconds. The MoveAffector test shows that nothing moves before Active is set.
 * Removal is observed through the parent's RemoveChild call, which Obj stores in Removed.
 */
using Phase.NET.Affectors;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Xunit;

namespace Game.Tests.PhaseGraphics {
	public class AffectorTests {
		// an object with position and color whose parent records the removal
		class Obj {
			public float X, Y;
			public ColorHDR Color;
			public IObjectBase Removed;
			public IObjectBase Base;
			public Obj (bool _withParent) {
				// Only RemoveChild is handled on the parent, and every call on it returns null.
				Fake<IObjectBase> parent = new Fake<IObjectBase> ((_name, _args) => {
					if (_name == "RemoveChild") { this.Removed = (IObjectBase)_args[0]; }
					return null;
				});
				// The callback gets the accessor name and its arguments, so get_X or set_X map
				// straight onto the X field, and likewise for Y and Color.
				Fake<IObjectBase> self = new Fake<IObjectBase> ((_name, _args) => {
					switch (_name) {
					case "get_X": return this.X;
					case "set_X": this.X = (float)_args[0]; return null;
					case "get_Y": return this.Y;
					case "set_Y": this.Y = (float)_args[0]; return null;
					case "get_Color": return this.Color;
					case "set_Color": this.Color = (ColorHDR)_args[0]; return null;
					// Parent is null when _withParent is false, but every test here passes true.
					case "get_Parent": return _withParent ? parent.Object : null;
					}
					return null;
				});
				this.Base = self.Object;
			}
		}

		[Fact]
		public void MoveAffectorMovesBySpeedPerSecondWhileActive () {
			var o = new Obj (true);
			var aff = new MoveAffector (o.Base);
			// Obj has no Z accessor, so the third speed is never observed.
			aff.Speeds = new Position3D<float> (10f, -4f, 99f);
			aff.Process (1f);
			Assert.Equal (0f, o.X);
			aff.Active = true;
			// Half a second at speeds 10 and -4 gives X 5 and Y -2.
			aff.Process (0.5f);
			Assert.Equal (5f, o.X);
			Assert.Equal (-2f, o.Y);
		}

		[Fact]
		public void FadeColorAffectorFadesAndStops () {
			var o = new Obj (true);
			var aff = new FadeColorAffector (o.Base);
			aff.StartColor = new ColorHDR (1f, 1f, 1f, 0f);
			aff.EndColor = ColorHDR.White;
			aff.Time = 2f;
			aff.Active = true;
			int faded = 0;
			aff.ColorFaded += _obj => faded++;
			// Alpha runs from 0 to 1 over Time 2, so 0.5 s gives 0.25. The next 2 s go past the
			// end, and the test expects the alpha held at 1, ColorFaded raised exactly once and
			// Active cleared.
			aff.Process (0.5f);
			Assert.Equal (0.25f, o.Color.A, 3);
			aff.Process (2f);
			Assert.Equal (1f, o.Color.A, 3);
			Assert.Equal (1, faded);
			Assert.False (aff.Active);
		}

		[Fact]
		public void DeleteAfterTimeAffectorDeletesWhenTimeIsUp () {
			var o = new Obj (true);
			var aff = new DeleteAfterTimeAffector (o.Base);
			aff.Time = 3f;
			aff.Active = true;
			// After 2 s of 3 nothing is removed. Another 1.5 s passes the time, so the object is
			// removed from its parent.
			aff.Process (2f);
			Assert.Null (o.Removed);
			aff.Process (1.5f);
			Assert.Same (o.Base, o.Removed);
		}

		[Fact]
		public void DeleteOutsideAreaAffectorDeletesOutsideOnly () {
			var o = new Obj (true);
			var aff = new DeleteOutsideAreaAffector (o.Base);
			aff.Area = new Rectangle2D<int> (0, 0, 100, 50);
			aff.Active = true;
			IObjectBase deleted = null;
			aff.ObjectDeleted += _obj => deleted = _obj;
			// X 99 is inside the area, while X 100 lies on its 100 edge and counts as outside, so
			// the object is removed and ObjectDeleted reports it.
			o.X = 99; o.Y = 10;
			aff.Process (0.1f);
			Assert.Null (o.Removed);
			o.X = 100;
			aff.Process (0.1f);
			Assert.Same (o.Base, o.Removed);
			Assert.Same (o.Base, deleted);
		}
	}
}
