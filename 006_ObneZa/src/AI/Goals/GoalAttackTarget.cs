/*
 * Goal that keeps an AI creature firing its primary weapon at one target. Activation equips a
 * weapon if none is held and hands the target to the target system. Each Process call then aims at
 * the target, and fires once when a combat round may start and no attack is under way. The goal
 * completes when the target is no longer present, or after the first shot in single attack mode.
 * Terminate clears the target.
 */
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AI.Math;
using ObneZa.libfunc;

namespace ObneZa.AI.Goals {
    /// <summary>
    ///     attacks a target with the primary weapon, one attack per midenor combat round, as long as the target is present
    /// </summary>
    public class GoalAttackTarget : Goal {
        private readonly AdvObject mTarget;

        /// <summary>
        ///     the goal is completed after the first attack
        /// </summary>
        private readonly bool mSingleAttack;

        public GoalAttackTarget(AdvObjectAIControlled _owner, AdvObject _target)
            : this(_owner, _target, false) {
        }

        public GoalAttackTarget(AdvObjectAIControlled _owner, AdvObject _target, bool _singleAttack)
            : base(_owner) {
            mTarget = _target;
            mSingleAttack = _singleAttack;
        }

        public override void Activate() {
            base.Activate();

            // The goal fails only when no primary weapon is equipped and auto-equip finds none
            // either; in that case the target is never set.
            if (mOwner.mEquipment.GetEquippedWaffePrimary() == null && !mOwner.TargetSystem.AutoEquipBestWeapon()) {
                mState = State.Failed;
                return;
            }

            mOwner.TargetSystem.Target = mTarget;
        }

        public override State Process() {
            ActivateIfInactive();

            // Returns a goal that failed in Activate, or already completed, without attacking.
            if (mState != State.Active) {
                return mState;
            }

            if (!mOwner.TargetSystem.IsTargetPresent(mTarget)) {
                mState = State.Completed;
                return mState;
            }

            // The aim is renewed on every call, so steering follows the target even between
            // attacks.
            mOwner.SteeringController.AimTarget = new Vector(mTarget.RoomPos.Pos);

            // Both the combat round timing and the absence of a running attack must hold, so one
            // call fires at most once.
            if (mOwner.Midenor_CheckCombatStartPossible() && !mOwner.IsAttacking()) {
                mOwner.StartUseWeapon(mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTimeMS(),
                    AdvEquipment.WaffeAccess.Primary, CombatUseSpeed.CombatUseSpeedMode.Normal, mTarget);
                mOwner.EndUseWeapon(AdvEquipment.WaffeAccess.Primary);	// one shot per round, as the player's click fires

                if (mSingleAttack) {
                    mState = State.Completed;
                }
            }

            return mState;
        }

        public override void Terminate() {
            // Clears the target first; the base then removes the subgoals and sets Completed
            // unless the goal has Failed.
            mOwner.TargetSystem.Target = null;

            base.Terminate();
        }
    }
}
