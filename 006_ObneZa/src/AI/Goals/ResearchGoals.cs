/*
 * Steers its owner toward a fixed position with the owner's seek steering, and reports completion
 * once the owner is within a radius of that position. Activate switches seek on, Process checks
 * for arrival on every call, and Terminate switches seek off and resets the relative speed.
 */
using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.AI.Math;
using ObneZa.main;
using Phase.NET.Base;

namespace ObneZa.AI.Goals
{
    public class GoalPingPoingMove : Goal
    {
        private readonly Vector mPos;

        private float mRadius;

        public GoalPingPoingMove(AdvObjectAIControlled _owner, Vector _pos, float _radius) 
            : base(_owner)
        {

            mPos = _pos;
            // The radius never goes below 0.8, so a request for 0.3 still uses 0.8.
            mRadius = System.Math.Max(0.8f, _radius);
            mNotInterruptible = true;

            // NextDouble returns a value in [0, 1), so roughly three goals in four turn
            // mUseMidenorTiming off.
            if (Baselib.Zufall.NextDouble() > 0.25) 
            {
                mUseMidenorTiming = false;
            }
        }

        public override void Activate()
        {
            base.Activate();
            mOwner.SteeringController.EnableSeek(mPos, SteeringController.Deceleration.Normal);
        }

        public override State Process()
        {
            ActivateIfInactive();

            //check if AI arrived at destination and set state to completed if so
            if (mOwner.IsAtPosition(mPos, mRadius))
            {
                mState = State.Completed;
            }

            return mState;
        }

        public override void Terminate()
        {
            mOwner.SteeringController.DisableSeek();
            mOwner.SteeringController.RelativeSpeed = 1.0f;
            base.Terminate();
        }

    }

}
