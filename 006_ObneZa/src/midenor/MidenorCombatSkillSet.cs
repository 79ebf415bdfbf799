#region Using


using Phase.NET.Base;
using Phase.NET.Modules;

using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.Skillsystem;

#endregion

namespace ObneZa.midenor
{
	//*****************************************************************************

	//*****************************************************************************
	/// <summary>
	/// This class contains all all skillvalues of the combatteam.
	/// </summary>
	public class MidenorCombatSkillSet
	{
		//*************************************************************************
		#region Variables

		protected const int mSkillMax = 10000;
		/// <summary>
		/// Every skill added here must also be set in both constructors and in ResetBonusValues.
		/// </summary>
		public Skill mNextRoundDelay;
		public Skill mAimedAttackTime;
		public Skill mNormalAttackTime;
		public Skill mFastAttackTime;
		#endregion

		//*************************************************************************
		#region INIT
		//-------------------------------------------------------------------------
		/// <summary>
		/// Initializes the skills with their maximum value.
		/// </summary>
		public MidenorCombatSkillSet()
		{
			// All four skills get the same cap of mSkillMax, 10000; no other value is set here.
			mNextRoundDelay = new Skill(SkillType.Undefined);
			mNextRoundDelay.MaxValue = mSkillMax;

			mAimedAttackTime = new Skill(SkillType.Undefined);
			mAimedAttackTime.MaxValue = mSkillMax;

			mNormalAttackTime = new Skill(SkillType.Undefined);
			mNormalAttackTime.MaxValue = mSkillMax;

			mFastAttackTime = new Skill(SkillType.Undefined);
			mFastAttackTime.MaxValue = mSkillMax;

		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Copy constructor which sets all members of the copy to the copied object. 
		/// </summary>
		public MidenorCombatSkillSet(MidenorCombatSkillSet _obj)
		{
			// Each skill is a new instance, so changing a copy's skill leaves the original's
			// untouched.
			mNextRoundDelay = new Skill(_obj.mNextRoundDelay);
			mAimedAttackTime = new Skill(_obj.mAimedAttackTime);
			mNormalAttackTime = new Skill(_obj.mNormalAttackTime);
			mFastAttackTime = new Skill(_obj.mFastAttackTime);
		}

		//-------------------------------------------------------------------------
		/// <summary>
		/// Copies the object data.
		/// </summary>
		public virtual MidenorCombatSkillSet CopyMe()
		{
			return new MidenorCombatSkillSet(this);
		}

		#endregion

		//*************************************************************************
		#region REMOVE

		//-------------------------------------------------------------------------
		/// <summary>
		/// resets the bonus values of all skills
		/// </summary>
		public virtual void ResetBonusValues()
		{
			// Only the bonus part is cleared; the cap set in the constructor is not changed here.
			mNextRoundDelay.BonusValue = 0;
			mAimedAttackTime.BonusValue = 0;
			mNormalAttackTime.BonusValue = 0;
			mFastAttackTime.BonusValue = 0;
		}


		#endregion
	}
}
