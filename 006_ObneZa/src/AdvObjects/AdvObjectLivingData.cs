/*
 * Holds the serializable state of a living adventure object, covering its points, experience,
 * combat, effect and equipment data, and turns it into a runtime AdvObjectLiving. The constructor
 * gives every field declared here a freshly created value, so a new instance has none of them
 * null. CreateOriginalObject builds the matching runtime object for a given object manager.
 */
#region using
using System;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.midenor;
using ObneZa.Defines;
using ObneZa.FxSystem;
#endregion
namespace ObneZa.AdvObjects {
	/// <summary>
	/// Data object of AdvObjectLiving: life and action points, experience level, combat values, effects and equipment.
	/// </summary>
	[Serializable]
	public class AdvObjectLivingData : AdvObjectGameData {
		public LifeValue mLifePoints;
		public LifeValue mActionPoints;
		public Experience mExperienceLevel;
		public Position3D<int> mFireDataPos;
		public PlayerControllerValues mPlayerControllerValues;
		public PlayDialogInfo PlayDialogInfoValue { get; set; }
		public AdvObjectLiving.LivingState LivingStateValue { get; set; }
		public string mWaypointObjectListToken;
		public EffectData mEffectOnDamage;
		public EffectData mEffectOnDeath;
		public AttackDimensionType mAttackDimensionType;
		public ResistDimension mResistanceBase;
		public MidenorCombatSkillSet mCombatSkills;
		public MidenorCombatEffectSetting mCombatEffectResistance;
		public AdvEquipmentData mEquipment;

		public AdvObjectLivingData()
			: base() {
			// Set in the derived constructor after base() has run, so this data reports the Living
			// object type.
			mObjectType = AdvObjectManager.AdvObjectType.Living;
			mLifePoints = new LifeValue(0);
			mActionPoints = new LifeValue(0);
			mExperienceLevel = new Experience(1, 25);
			mFireDataPos = new Position3D<int>();
			mPlayerControllerValues = new PlayerControllerValues();
			PlayDialogInfoValue = new PlayDialogInfo();
			LivingStateValue = AdvObjectLiving.LivingState.Living;
			mWaypointObjectListToken = "not-set";
			mEffectOnDamage = new EffectData();
			mEffectOnDeath = new EffectData();
			mAttackDimensionType = AttackDimensionType.None;
			mResistanceBase = new ResistDimension();
			mCombatSkills = new MidenorCombatSkillSet();
			mCombatEffectResistance = new MidenorCombatEffectSetting();
			mEquipment = new AdvEquipmentData();
		}

		/// <summary>
		/// The new AdvObjectLiving receives only the manager reference; this data instance is not
		/// passed to it here.
		/// </summary>
		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference) {
			return new AdvObjectLiving(_mObjectMgrReference);
		}
	}
}
