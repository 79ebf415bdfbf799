/*
 * Holds a serializable set of optional overrides for a spawned monster: AI profile, spawn mode,
 * drop list token, and group sync and aggro lists. Each value has its own Active flag, and Apply
 * copies only the values whose flag is set onto the target monster, leaving all other settings of
 * the monster untouched. The copy constructor copies every field as is.
 */
using System;

using ObneZa.AdvObjects;
using ObneZa.AI;

namespace ObneZa.AdvSys
{
    [Serializable]
    public class AdvMonsterSpawnOverride
    {
        /// <summary>
        /// Applied only when mSpawnModeOverrideActive is true; otherwise Normal is never written to
        /// the monster.
        /// </summary>
        public AdvObjectMonster.SpawnMode mSpawnModeOverride = AdvObjectMonster.SpawnMode.Normal;
        public string mDropListOverride = string.Empty;
        public ProfileRole mAIProfileOverride;
        public bool mAIProfileOverrideActive;
        public bool mSpawnModeOverrideActive;
        public bool mDropListOverrideActive;
        /// <summary>
        /// A DropListRef is assigned to the profile's group lists as is, both here and in the copy
        /// constructor.
        /// </summary>
        public DropListRef mAggroListOverride;    // eg for dircimprobe   with pointer to lists
        public DropListRef mSyncListOverride;     // eg for eselmonsters
        public bool mAggroListOverrideActive;
        public bool mSyncListOverrideActive;

        public AdvMonsterSpawnOverride()
        {
        }

        public AdvMonsterSpawnOverride(AdvMonsterSpawnOverride _ref)
        {
            mAIProfileOverride = _ref.mAIProfileOverride;
            mAIProfileOverrideActive = _ref.mAIProfileOverrideActive;
            mSpawnModeOverride = _ref.mSpawnModeOverride;
            mSpawnModeOverrideActive = _ref.mSpawnModeOverrideActive;
            mDropListOverride = _ref.mDropListOverride;
            mDropListOverrideActive = _ref.mDropListOverrideActive;
            mSyncListOverrideActive = _ref.mSyncListOverrideActive;
            mAggroListOverrideActive = _ref.mAggroListOverrideActive;
            mSyncListOverride = _ref.mSyncListOverride;
            mAggroListOverride = _ref.mAggroListOverride;
        }

        /// <summary>
        /// The AI profile is replaced first, through AIProfileSelector. The sync and aggro lists
        /// are written later to whatever _target.ActiveAIProfile returns at that point. Clearing an
        /// Active flag skips that override entirely, and the monster's existing value is kept.
        /// </summary>
        public void Apply(AdvObjectMonster _target)
        {
            if (mAIProfileOverrideActive)
            {
                _target.AIProfileSelector.ActiveAIProfile = mAIProfileOverride;
            }

            if (mSpawnModeOverrideActive)
                _target.mSpawnMode = mSpawnModeOverride;

            if (mDropListOverrideActive)
                _target.mDropDroplistToken = mDropListOverride;

            if (mSyncListOverrideActive)
            {
                _target.ActiveAIProfile.GroupSyncList = mSyncListOverride;
            }

            if (mAggroListOverrideActive)
            {
                _target.ActiveAIProfile.GroupAggroList = mAggroListOverride;
            }
        }
    }   // class end
}   // namespace end
