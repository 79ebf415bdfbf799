/*
 * Resolves one attack between an attacking and a defending element. A base damage value is scaled
 * by a dimension multiplier, reduced by the defender's resistance and raised by a difficulty
 * bonus. The result is subtracted from the defender's Life and reported in a KampfResult. Startup
 * and ShutDown forward to the held AttackDimension.
 */
using System;
using Phase.NET.Base;
using ObneZa.AdvSys;

namespace ObneZa.midenor
{
  public class KampfManager
  {
    public enum ElementType
    {
      Base,
      Angriff,
      Verteidigung
		}

    /// <summary>
    /// Only returned by GetStandardDimensionID; Attacke uses the two elements' own dimension types.
    /// </summary>
    private const AttackDimensionType AttackDimensionID_Standard = AttackDimensionType.Physical;

		private AttackDimension mAttackDimension;
    public AttackDimension AttackDimensionValue
    {
      get { return mAttackDimension; }
    }

		//= ------------------------------------------------------------------ 
		//= Initialisierung des Manager-Objekts
		//= ------------------------------------------------------------------ 
		public KampfManager()
    {
      mAttackDimension = new AttackDimension();
    }

		//= ------------------------------------------------------------------ 
		//= Startup
		//= ------------------------------------------------------------------ 
		public void Startup()
    {
      BLLog.Debug("KampfManager: Starting up.");
      mAttackDimension.StartUp();
      BLLog.Debug("KampfManager: Starting up finished.");
    }

		//= ------------------------------------------------------------------ 
		//= Shutdown
		//= ------------------------------------------------------------------ 
		public void ShutDown()
    {
      BLLog.Debug("KampfManager: Shutting down.");
      mAttackDimension.ShutDown();
      BLLog.Debug("KampfManager: Shutting down finished.");
    }


		public AttackDimensionType GetStandardDimensionID()
    {
      return AttackDimensionID_Standard;
    }


    /// <summary>
    /// The result is built in Overwrite mode, so it refers to the caller's element objects and
    /// shows the reduced defender Life.
    /// </summary>
    public KampfResult Attacke(KampfElementAngriff _atkele, KampfElementVerteidigung _defele)
    {
      KampfResult kr = new KampfResult(_atkele, _defele, KampfResult.Modus.Overwrite);
      double DamRec;
      double Dim, Resis;

			//= Schaden ohne Modifikatoren
			DamRec = _atkele.GetAttackeValue(_defele);
      

			//= Multiplikator Schaden-Dimension
			Dim = mAttackDimension.GetDimension(_atkele.AttackDimensionType, _defele.AttackDimensionType);

      // Dim acts as a percent: base 50 with Dim 120 gives 60.
      DamRec = DamRec / 100d * Dim;

			//= Schadensresistenz des Defensivtruppenkontingents
			Resis = _defele.ResistTable.GetResistance(_atkele.AttackDimensionType);
      // Resis is a percent removed: 60 with Resis 25 leaves 45.
      DamRec -= DamRec / 100d * Resis;


			//= Difficulty-Mod
			DamRec += DamRec / 100.0f * AdvSystem.AdvSysMgr.SysData.mDiffculty_AttackBonus[AdvSysSettingData.Difficulty];
      

			// The difficulty bonus above adds another percent (45 with 10 gives 49.5); Life loses
			// the truncated 49, while DamageReceived keeps 49.5.
			_defele.Life -= (Int32)DamRec;
      kr.DamageReceived = (Single)DamRec;
      
      // Only an exact zero counts as NoDamage; 0.5 removes no Life yet reports Kampf.
      if (DamRec == 0d)
      {
        kr.ErgebnisValue = KampfResult.Ergebnis.NoDamage;
      }
      else
      {
        kr.ErgebnisValue = KampfResult.Ergebnis.Kampf;
        // Each later match overrides the earlier one, so BothDead wins; the attacker's Life is
        // only read here.
        if (_defele.Life < 1)
        {
          kr.ErgebnisValue = KampfResult.Ergebnis.DefenderDead;
        }
        if (_atkele.Life < 1)
        {
          kr.ErgebnisValue = KampfResult.Ergebnis.AttackerDead;
        }
        if ((_defele.Life < 1) && (_atkele.Life < 1))
        {
          kr.ErgebnisValue = KampfResult.Ergebnis.BothDead;
        }
      }

      return kr;
    }
  }
}
