/*
 * A goal that cannot be interrupted and turns off its owner's seek steering while active. On
 * termination it turns seek back on only if seek was on when the goal was activated.
 */
using ObneZa.AdvObjects;

namespace ObneZa.AI.Goals
{
    public class GoalMidenorSleep : Goal
    {
        private bool mWasSeeking = false;

        public GoalMidenorSleep(AdvObjectAIControlled _owner)
            : base(_owner)
        {
            mNotInterruptible = true;
        }

        #region Goal Methods

        public override void Activate()
        {
            base.Activate();

            if (mOwner.SteeringController.IsSeekEnabled())
            {
                mOwner.SteeringController.DisableSeek();
                mWasSeeking = true;
            }
        }

        public override State Process()
        {
            // Adds no work of its own beyond activating once and returns whatever state is
            // currently set.
            this.ActivateIfInactive();
            return mState;
        }

        public override void Terminate()
        {
            // Checking the flag keeps a seek that was already off at activation from being
            // switched on here.
            if (mWasSeeking)
            {
                mOwner.SteeringController.EnableSeek();
            }

            base.Terminate();
        }

        #endregion
    }
}
