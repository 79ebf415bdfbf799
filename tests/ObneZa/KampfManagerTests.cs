/*
 * Checks KampfManager.Attacke on damage, difficulty and death rules. StartCombat writes a config
 * with a difficulty value, loads it into the static AdvSysSettingData, then starts an AdvSystem
 * and a KampfManager; each test shuts the system down in finally. The hard-difficulty test also
 * resets Difficulty to 1, since the static setting would carry into later tests. Attack builds the
 * attacker from the weapon data and the defender from the armour data, a life value and a
 * resistance table.
 */
using System;
using System.IO;
using ObneZa.AdvSys;
using ObneZa.midenor;
using Xunit;

namespace Game.Tests.ObneZa {
	public class KampfManagerTests {
		// Built as AdvSysCommandExecutive.ObjectAttack builds them from the weapon's and the armour's KampfInfoData
		private static KampfResult Attack (KampfManager _kampf, KampfInfoData _weapon, KampfInfoData _armour, ResistDimension _resist, int _life) {
			// Only power, attack dimension and combat effect come from the weapon; the attacker's
			// life of 1111 and its empty resistances are fixed.
			var attacker = new KampfElementAngriff ();
			attacker.Power = _weapon.mKampfValue;
			attacker.AttackDimensionType = _weapon.mAttackDimensionType;
			attacker.Life = 1111;
			attacker.ResistTable = new ResistDimension ();
			attacker.CombatEffect = new MidenorCombatEffectSetting (_weapon.mCombatEffect);
			var defender = new KampfElementVerteidigung ();
			defender.AttackDimensionType = AttackDimensionType.Physical;
			defender.Power = _armour.mKampfValue;
			defender.Life = _life;
			// The defender gets a copy built from _resist, not the passed table itself.
			defender.ResistTable = new ResistDimension (_resist);
			return _kampf.Attacke (attacker, defender);
		}

		private static KampfManager StartCombat (string _difficulty) {
			var config = Path.GetTempFileName ();
			File.WriteAllText (config, "<config><system><difficulty value=\"" + _difficulty + "\"/></system></config>");
			Assert.True (AdvSysSettingData.LoadXMLConfigFile (config));
			File.Delete (config);
			var sys = new AdvSystem ();
			sys.Startup (AdvSystem.AdvSysTargetPlatform.MobileLayered2D, null, false, AdvSysSettingData.MetaSetting.IgnoreMeta, null);
			var kampf = new KampfManager ();
			kampf.Startup ();
			return kampf;
		}

		/// <summary>
		/// The armour is built with the same helper, so its value becomes the defender's power.
		/// </summary>
		private static KampfInfoData Weapon (float _value) {
			return new KampfInfoData (_value, AttackDimensionType.Physical, new MidenorCombatEffectSetting (), 0);
		}

		[Fact]
		public void DamageIsWeaponMinusArmourLessResistance () {
			var kampf = StartCombat ("1");
			try {
				var resist = new ResistDimension ();
				// Worked case: weapon 50 minus armour 10 is 40, and 25 physical resistance takes a
				// quarter off, leaving 30 damage, so life 100 falls to 70.
				resist.SetResistance (AttackDimensionType.Physical, 25);
				var result = Attack (kampf, Weapon (50), Weapon (10), resist, 100);
				Assert.Equal (30f, result.DamageReceived);
				Assert.Equal (70, result.VerteidigungElementKopie.Life);
				Assert.Equal (KampfResult.Ergebnis.Kampf, result.ErgebnisValue);
			} finally {
				AdvSystem.AdvSysMgr.Shutdown ();
			}
		}

		[Fact]
		public void StrongArmourDifficultyAndDeathRules () {
			var kampf = StartCombat ("2");
			try {
				var none = new ResistDimension ();
				// armour stronger than the weapon: no damage, never healing
				var result = Attack (kampf, Weapon (10), Weapon (30), none, 100);
				Assert.Equal (KampfResult.Ergebnis.NoDamage, result.ErgebnisValue);
				Assert.Equal (100, result.VerteidigungElementKopie.Life);
				// hard difficulty takes 20% off: 50 -> 40, which kills a defender with 40 life
				result = Attack (kampf, Weapon (50), Weapon (0), none, 40);
				Assert.Equal (40f, result.DamageReceived);
				Assert.Equal (KampfResult.Ergebnis.DefenderDead, result.ErgebnisValue);
			} finally {
				AdvSystem.AdvSysMgr.Shutdown ();
				AdvSysSettingData.Difficulty = 1;
			}
		}
	}
}
