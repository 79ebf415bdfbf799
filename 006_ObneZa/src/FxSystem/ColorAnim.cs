/*
 * Animates an AnimatableColor target from a start colour to an end colour over TimeOut seconds,
 * after PreDelay. All constructors go through Init. If no start colour is given, _OnStart takes
 * the target's current colour instead. Each _Process tick writes a new colour, either eased from
 * the fixed start or stepped linearly toward the end, and _OnTimeOut sets the exact end colour.
 */
using System;
using Phase.NET.Modules;

namespace ObneZa.FxSystem
{
    [Serializable]
    public class ColorAnim : AnimatorBase
    {
        private AnimatableColor mEndValue;
        private AnimatableColor mTarget;

        /// <summary>
        /// Init always overwrites this default: the parameterless constructor picks Linear, and the
        /// others pick Cubic unless a mode is passed.
        /// </summary>
        private eColorInterpolation mMode = eColorInterpolation.Cubic;
        private ColorHDR? mStartValue = null;

        public override IAnimatableValue Target
        {
            get { return mTarget; }
            set { mTarget = (AnimatableColor)value; }
        }

        public ColorAnim()
        {
            Init(0, 0, null, ColorHDR.White, eColorInterpolation.Linear);
        }

        public ColorAnim(float _predelay, float _time, ColorHDR _startvalue, ColorHDR _endvalue, eColorInterpolation _mode)
        {
            Init(_predelay, _time, _startvalue, _endvalue, _mode);
        }

        public ColorAnim(float _predelay, float _time, ColorHDR _startvalue, ColorHDR _endvalue)
        {
            Init(_predelay, _time, _startvalue, _endvalue, eColorInterpolation.Cubic);
        }

        public ColorAnim(float _predelay, float _time, ColorHDR _endvalue, eColorInterpolation _mode)
        {
            Init(_predelay, _time, null, _endvalue, _mode);
        }

        public ColorAnim(float _predelay, float _time, ColorHDR _endvalue)
        {
            Init(_predelay, _time, null, _endvalue, eColorInterpolation.Cubic);
        }

        private void Init(float _predelay, float _time, ColorHDR? _startvalue, ColorHDR _endvalue, eColorInterpolation _mode)
        {
            this.PreDelay = _predelay;
            this.mStartValue = _startvalue;
            this.mEndValue = new AnimatableColor(_endvalue);
            this.TimeOut = _time;
            this.mMode = _mode;
        }

        private void RegisterAnimatableValues()
        {
            mAnimatableValues.Add("EndValue", mEndValue);
        }

        public override void _Process(float _timedelta)
        {
            base._Process(_timedelta);
            float left = TimeLeft;
            ColorHDR end = mEndValue.Value;
            switch (this.mMode)
            {
                case eColorInterpolation.Cubic:
                    {
                        // Progress x rises from 0 to 1 as TimeLeft falls from TimeOut. For
                        // example, TimeOut 2 with 1.5 left gives x = 0.25.
                        float x = 1f - (left / TimeOut);
                        float f = x * x;
                        float cube = f * x;
                        ColorHDR result = new ColorHDR();
                        // The start weight is 2x^3 - 3x^2 + 1 and the end weight is 3x^2 - 2x^3,
                        // so the two sum to 1 and the change eases in and out. At x = 0.5 both
                        // weights are 0.5.
                        result.A = (mStartValue.Value.A * ((((2f * cube) - (3f * f)) + 1f))) + (end.A * (((3f * f) - (2f * cube))));
                        result.R = (mStartValue.Value.R * ((((2f * cube) - (3f * f)) + 1f))) + (end.R * (((3f * f) - (2f * cube))));
                        result.G = (mStartValue.Value.G * ((((2f * cube) - (3f * f)) + 1f))) + (end.G * (((3f * f) - (2f * cube))));
                        result.B = (mStartValue.Value.B * ((((2f * cube) - (3f * f)) + 1f))) + (end.B * (((3f * f) - (2f * cube))));


                        this.mTarget.Value = result;
                        return;
                    }
                case eColorInterpolation.Linear:
                    {
                        ColorHDR tmp = mTarget.Value;
                        // Each channel moves by the fraction timedelta/left of its remaining gap,
                        // so steady steps reach the end as time runs out. For example, 0 toward 1
                        // with 0.5 left and a 0.1 step gives 0.2.
                        tmp.A += (end.A - tmp.A) / left * _timedelta;
                        tmp.R += (end.R - tmp.R) / left * _timedelta;
                        tmp.G += (end.G - tmp.G) / left * _timedelta;
                        tmp.B += (end.B - tmp.B) / left * _timedelta;
                        this.mTarget.Value = tmp;
                        return;
                    }
            }
        }

        protected override void _OnStart()
        {
            base._OnStart();
            if (mTarget == null)
                return;
            // A given start colour is pushed into the target. Otherwise the target's present
            // colour becomes the start that the cubic formula needs.
            if (mStartValue != null)
                mTarget.Value = (ColorHDR)mStartValue;
            else
                mStartValue = mTarget.Value;
        }

        protected override void _OnTimeOut(bool _forced)
        {
            base._OnTimeOut(_forced);
            // Ensures the target finishes on the end colour, wherever the last tick left it.
            mTarget.Value = mEndValue.Value;
        }
    }
}
