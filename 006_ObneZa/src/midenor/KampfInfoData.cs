using System;

namespace ObneZa.midenor
{
    /// <summary>
    /// Class to facilitate an interface to the low level values of the midenor attributes.
    /// </summary>
    [Serializable]
    public class KampfInfoData
    {
        public float mKampfValue;
        public AttackDimensionType mAttackDimensionType;
        public MidenorCombatEffectSetting mCombatEffect;

        /// <summary>
        /// Speed modifier. Only used for status effect objects. Used to alter the speed value in the action structure for
        /// all actions that use this status effect.
        /// </summary>
        public int mCombatSpeedModifier;

        /* Methods */
        public KampfInfoData()
        {
            mKampfValue = 0.0f;
            mAttackDimensionType = AttackDimensionType.None;
            mCombatEffect = new MidenorCombatEffectSetting();
            mCombatSpeedModifier = 0;
        }

        public KampfInfoData(float _kampfvalue,  AttackDimensionType _dimensionid, MidenorCombatEffectSetting _comeffect, int _combatspeed)
        {
            mKampfValue = _kampfvalue;
            mAttackDimensionType = _dimensionid;
            // The combat effect is wrapped in a new MidenorCombatEffectSetting, not stored as the
            // passed object.
            mCombatEffect = new MidenorCombatEffectSetting(_comeffect);
            mCombatSpeedModifier = _combatspeed;
        }

        public KampfInfoData(KampfInfoData _obj)
        {
            mKampfValue = _obj.mKampfValue;
            mAttackDimensionType = _obj.mAttackDimensionType;
            // Each copy gets its own combat effect instance; the other fields are value types and
            // are copied directly.
            mCombatEffect = new MidenorCombatEffectSetting (_obj.mCombatEffect);
            mCombatSpeedModifier = _obj.mCombatSpeedModifier;
        }

        /// <summary>
        /// Virtual so derived info types can return copies of their own type.
        /// </summary>
        public virtual KampfInfoData Clone()
        {
            return new KampfInfoData (this );
        }
    }
}
