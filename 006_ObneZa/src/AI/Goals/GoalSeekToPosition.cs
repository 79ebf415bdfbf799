/*
 * Drives an AI-controlled owner toward a fixed point through its steering controller and reports
 * success or failure. Activate stamps the start time and turns on seek at the requested relative
 * speed. Process checks the timeout before the arrival radius on every call. Terminate switches
 * seek off and puts relative speed back to 1.
 */
using System;
using Phase.NET.Modules;
using ObneZa.AdvObjects;
using ObneZa.AI.Math;

namespace ObneZa.AI.Goals {
    public class GoalSeekToPosition : Goal {
        private const double MarginOfError = 5; //pixels

        private readonly Vector mPos;
        private double mTimeExpected;
        private double mStartTime;
        private readonly float mTimeOut;
        private readonly float mSpeed;
        private readonly float mRadius;
        public GoalSeekToPosition(AdvObjectAIControlled _owner, Vector _pos, float _timeOut, float _speed, float _radius)
            : base(_owner) {
            mPos = _pos;
            mTimeOut = _timeOut;
            mSpeed = _speed;
            // The radius is clamped to at least 0.8, so a request of 0 or 0.2 still gives a 0.8
            // arrival radius.
            mRadius = System.Math.Max(0.8f, _radius);
            mUseMidenorTiming = false;
        }

        public override void Activate() {
            base.Activate();
            mStartTime = mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime();

            // A timeout of 0 leaves mTimeExpected at its default 0, which IsStuck reads as no time
            // limit.
            if (mTimeOut != 0f) {
                mTimeExpected = mTimeOut;
            }

            mOwner.SteeringController.EnableSeek(mPos, SteeringController.Deceleration.Normal);
            mOwner.SteeringController.RelativeSpeed = mSpeed;
        }

        public override State Process() {
            ActivateIfInactive();

            // The timeout check runs first, so an owner that arrives only after the limit has
            // passed is reported Failed, not Completed.
            if (IsStuck()) {
                mState = State.Failed;
            } else if (mOwner.IsAtPosition((Position3D<float>)mPos, mRadius)) {
                mState = State.Completed;
            }

            return mState;
        }

        private bool IsStuck() {
            if (mTimeExpected == 0) {
                return false;
            }

            double timePassed = (mOwner.ObjectMgrReference.AdvWorldRef.TimerReference.GetTime() - mStartTime);

            // Example: start 10, timeout 3 and current time 13.5 give 3.5 > 3, so the goal fails;
            // exactly 3 elapsed still counts as in time.
            if (timePassed > mTimeExpected) {
                return true;
            }

            return false;
        }

        public override void Terminate() {
            mOwner.SteeringController.DisableSeek();
            mOwner.SteeringController.RelativeSpeed = 1f;

            base.Terminate();
        }
    }
}
