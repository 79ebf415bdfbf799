/*
 * Oscillates a float target around a start value in a sine, triangle or saw shape, with frequency
 * and amplitude registered as animatable values. _OnStart applies the given start value or
 * captures the target's current one, and also keeps it as the final value. Each _Process call
 * derives the phase from mTimePassed and the frequency. _OnTimeOut puts the target back to the
 * start value.
 */
using System;
using System.Xml.Serialization;

namespace ObneZa.FxSystem
{
    [Serializable]
    public class FloatOscillatorAnim : AnimatorBase
    {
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

        /// <summary>
        /// Every constructor calls Init, which overwrites these initial values.
        /// </summary>
        AnimatableFloat mAmplitude = new AnimatableFloat(50);
        AnimatableFloat mFrequency = new AnimatableFloat(100);

        private AnimatableFloat mTarget;

        private float? mStartValue;

        private float mFinalValue;

        private eFloatOscillator mMode;

        private eOscDirection mDirection;

        public FloatOscillatorAnim()
        {
            // The defaults are no pre-delay or time-out, frequency and amplitude 1, sine mode and
            // up-and-down direction, with the start value captured from the target on start.
            Init(0.0f, 0.0f, 1.0f, 1.0f, null, eFloatOscillator.Sine, eOscDirection.UpDown);
        }

        public FloatOscillatorAnim(float _predelay, float _time, float _frequency, float _amplitude, float _startvalue, eFloatOscillator _mode)
        {
            // mDirection has not been assigned at this point, so this overload and the one without
            // a start value both pass the enum's default value.
            Init(_predelay, _time, _frequency, _amplitude, _startvalue, _mode, mDirection);
        }

        public FloatOscillatorAnim(float _predelay, float _time, float _frequency, float _amplitude, float _startvalue, eFloatOscillator _mode, eOscDirection _dir)
        {
            Init(_predelay, _time, _frequency, _amplitude, _startvalue, _mode, _dir);
        }

        public FloatOscillatorAnim(float _predelay, float _time, float _frequency, float _amplitude, eFloatOscillator _mode)
        {
            Init(_predelay, _time, _frequency, _amplitude, null, _mode, mDirection);
        }

        private void Init(float _predelay, float _time, float _frequency, float _amplitude, float? _startvalue, eFloatOscillator _mode, eOscDirection _dir)
        {
            PreDelay = _predelay;
            mStartValue = _startvalue;
            TimeOut = _time;
            mMode = _mode;
            mFrequency.Value = _frequency;
            mAmplitude.Value = _amplitude;
            mDirection = _dir;

            // Any mode other than Sine combined with a direction other than UpDown throws, so
            // triangle and saw always run with UpDown.
            if (mMode != eFloatOscillator.Sine && mDirection != eOscDirection.UpDown)
            {
                throw new Exception("This effect setup is not supported atm.");
            }

            RegisterAnimatableValues();
        }

        private void RegisterAnimatableValues()
        {
            mAnimatableValues.Add("Amplitude", mAmplitude);
            mAnimatableValues.Add("Frequency", mFrequency);
        }

        public override void _Process(float _timedelta)
        {
            base._Process(_timedelta);

            switch (mMode)
            {
                default:
                    //Nothing to do here
                    break;
                case eFloatOscillator.Sine:
                    {
                        // The ratio works out to mTimePassed times the frequency, and only its
                        // fractional part sets the phase. Frequency 2 and mTimePassed 0.3 give
                        // ratio 0.6 and an angle of 0.6 × 2π. A frequency of 0 makes the cycle
                        // time infinite, so the ratio is 0 and the value stays at the start value.
                        float tSinCycleTimeMs = 1000 / mFrequency.Value;
                        float tRatio = (mTimePassed * 1000 / tSinCycleTimeMs);
                        float tAngle = (float)((tRatio - Math.Truncate(tRatio)) * Math.PI * 2);

                        float tOffset = 0;
                        switch (mDirection)
                        {
                            case eOscDirection.Up:
                                // Shifting the angle back a quarter cycle and adding 1 turns the
                                // range −1..1 into 0..2. Up therefore starts at the start value,
                                // rises to the start plus twice the amplitude, and comes back.
                                tAngle -= (float)(Math.PI / 2);
                                tOffset = 1;
                                break;
                            case eOscDirection.UpDown:
                                break;
                            default:
                                //Nothing to do here
                                break;
                        }

                        // mStartValue must have been set, either by a constructor or by _OnStart
                        // with a target present.
                        mTarget.Value = (float)(mStartValue.Value + ((Math.Sin(tAngle) + tOffset) * mAmplitude.Value));
                    }
                    break;
                case eFloatOscillator.Triangle:
                    {
                        float tTriangleCycleTimeMs = 1000 / mFrequency.Value;
                        float tRatio = (mTimePassed * 1000 / tTriangleCycleTimeMs);
                        float tAngle = (float)(tRatio - Math.Truncate(tRatio));
                        float tValue = mTarget.Value;
                        // The first half of each cycle rises linearly from the start value to the
                        // start plus the amplitude, and the second half falls back. Phases 0.25
                        // and 0.75 both give the start plus half the amplitude.
                        if (tAngle <= 0.5f)
                        {
                            tValue = (float)(mStartValue.Value + (2 * tAngle * mAmplitude.Value));
                        }
                        else
                        {
                            tValue = (float)(mStartValue.Value + ((1.0f - tAngle) * 2 * mAmplitude.Value));
                        }

                        mTarget.Value = tValue;
                    }
                    break;
                case eFloatOscillator.Saw:
                    {
                        float tSawCycleTimeMs = 1000 / mFrequency.Value;
                        float tRatio = (mTimePassed * 1000 / tSawCycleTimeMs);
                        float tAngle = (float)(tRatio - Math.Truncate(tRatio));
                        float tValue = mTarget.Value;

                        // Saw ramps from the start value toward the start plus the amplitude, then
                        // drops back at the beginning of each cycle.
                        tValue = (float)(mStartValue.Value + (tAngle * mAmplitude.Value));
                        mTarget.Value = tValue;
                    }
                    break;
            }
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
                    mStartValue = mTarget.Value;
                }

                // The final value is the start value, which _OnTimeOut restores.
                mFinalValue = mStartValue.Value;
            }
        }

        protected override void _OnTimeOut(bool _forced)
        {
            if (mTarget != null)
            {
                mTarget.Value = mFinalValue;
            }
        }

    }

}
