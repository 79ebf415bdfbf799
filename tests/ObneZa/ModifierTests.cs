/*
 * Runs a timed heal modifier on a faked IModifierLifeChange that hands back one LifeValue for
 * every call, and checks that frames running past the modifier's lifetime add no more than its
 * total.
 */
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using Xunit;

namespace Game.Tests.ObneZa {
	public class ModifierTests {
		[Fact]
		public void ATimedLivingChangeGivesNoMoreThanItsValueForItsLifetimeWhenTheLastFrameRunsPastIt () {
			var life = new LifeValue (100);
			life.LifePoints = 10;
			// Whatever member the modifier calls, the fake returns the same life object, so all
			// changes land on it.
			var target = new Fake<IModifierLifeChange> ((_name, _args) => life);
			var sys = new AdvSystem ();
			sys.Startup (AdvSystem.AdvSysTargetPlatform.MobileLayered2D, null, false, AdvSysSettingData.MetaSetting.IgnoreMeta, null);
			var heal = new AdvObjectModLivingChange (new AdvObjectManager ());
			// as TMPL_999_MOD_SKILL_HEALTH_0: +40 life a second for 1 s
			heal.InitModLivingChange (0, AdvObjectModifier.DestinationType.Self, null, AdvObjectModifier.LifetimeType.Period, 1000, 40, AdvObjectModLivingChange.ChangeValueMethod.DeltaValue, 0, AdvObjectModLivingChange.LivingDestinationField.LifeValue);
			for (int i = 0; i < 4; i++) {
				// Worked case: four 0.3 s frames make 1.2 s against a 1000 lifetime; +40 a second
				// for 1 s caps the gain at 40, so life goes 10 -> 50 instead of 10 + 4 × 12 = 58.
				heal.ModifyObject (target.Object, 0, 0.3);	// the fourth frame runs 0.2 s past the lifetime
			}
			sys.Shutdown ();
			Assert.Equal (50f, life.LifePoints, 3);
		}
	}
}
