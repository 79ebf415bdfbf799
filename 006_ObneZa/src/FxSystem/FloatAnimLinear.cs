/*
 * Moves a float target linearly toward an end value over the animator's time-out, after its
 * pre-delay. The end value is registered under "EndValue", so it can be animated as well. _OnStart
 * applies the given start value or captures the target's current one. Each _Process step covers
 * the remaining distance divided by the time left, and _OnTimeOut sets the target exactly to the
 * end value. A target must be assigned before processing starts.
 */
using System;
using System.Xml.Serialization;

namespace ObneZa.FxSystem
{
    [Serializable]
    public class FloatAnimLinear : AnimatorBase
    {
        private AnimatableFloat mEndValue;

        public override IAnimatableValue Target
        {
            get
            {
                return mTarget;
            }
            set
            {
                mTarget = (AnimatableFloat)value;
            }
        }

        private AnimatableFloat mTarget;

        private float? mStartValue;

        public FloatAnimLinear()
        {
            mEndValue = new AnimatableFloat(0.0f);

            RegisterAnimatableValues();
        }

        public FloatAnimLinear(float _predelay, float _time, float _startvalue, float _endvalue)
        {
            mEndValue = new AnimatableFloat(_endvalue);

            TimeOut = _time;
            PreDelay = _predelay;
            mStartValue = _startvalue;

            RegisterAnimatableValues();
        }

        public FloatAnimLinear(float _predelay, float _time, float _endvalue)
        {
            mEndValue = new AnimatableFloat(_endvalue);

            TimeOut = _time;
            PreDelay = _predelay;

            RegisterAnimatableValues();
        }

        private void RegisterAnimatableValues()
        {
            mAnimatableValues.Add("EndValue", mEndValue);
        }

        public override void _Process(float _timedelta)
        {
            base._Process(_timedelta);

            //over-correct
            float tTimeOver = TimeLeft;

            // If the frame is longer than the time left, the step divides by the frame time
            // instead. The step then equals the remaining distance, so the value lands on the end
            // value rather than overshooting it.
            if (_timedelta > tTimeOver)
            {
                tTimeOver = _timedelta;
            }

            // Example: value 0, end 10, time left 2 and delta 0.5 give a step of (10 - 0) / 2 *
            // 0.5 = 2.5.
            mTarget.Value += ((mEndValue.Value - mTarget.Value) / tTimeOver) * _timedelta;
        }

        protected override void _OnStart()
        {
            base._OnStart();

            if (mTarget != null)
            {
                if (mStartValue.HasValue)
                {
                    mTarget.Value = mStartValue.Value;
                }
                else
                {
                    // When no start value was given, the current value is captured here, so any
                    // later start of this animator resets the target to this first captured value.
                    mStartValue = mTarget.Value;
                }
            }
        }

        protected override void _OnTimeOut(bool _forced)
        {
            mTarget.Value = mEndValue.Value;
        }

    }

}
