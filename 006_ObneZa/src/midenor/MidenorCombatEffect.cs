using System;

namespace ObneZa.midenor
{
    /// <summary>
    /// The combat effects that are active on a living object at the moment.
    /// </summary>
    public class MidenorCombatEffect
    {
        protected bool[] mEffectActive;

        public MidenorCombatEffect()
        {
            // One flag per enum value; indexing by the cast needs the values to run from 0 without
            // gaps. Effects stay on until ResetAllEffects.
            mEffectActive = new bool[Enum.GetValues(typeof(CombatEffect)).Length];
        }

        public void EnableEffect(CombatEffect _effect)
        {
            mEffectActive[(int)_effect] = true;
        }

        public bool CheckEffect(CombatEffect _effect)
        {
            return mEffectActive[(int)_effect];
        }

        public void ResetAllEffects()
        {
            for (int i = 0; i < mEffectActive.Length; i++)
            {
                mEffectActive[i] = false;
            }
        }
    }
}
