/*
 * Keeps life points and a heal rate as two clamped floats with a minimum of 0. Setting
 * LifePointsMax also sets the heal rate's maximum, while HealRateMax changes only the heal rate.
 */
using System;
using Phase.NET.Modules;

namespace ObneZa.libfunc {
    [Serializable]
    public class LifeValue {
        protected ClampedValue<float> mLifeValue;
        protected ClampedValue<float> mHealRateValue;

        public float LifePoints { get { return mLifeValue.Value; } set { mLifeValue.Value = value; } }
        public float LifePointsMax { get { return mLifeValue.Max; } set { mLifeValue.Max = value; mHealRateValue.Max = value; } }
        public float HealRatePoints { get { return mHealRateValue.Value; } set { mHealRateValue.Value = value; } }
        public float HealRateMax { get { return mHealRateValue.Max; } set { mHealRateValue.Max = value; } }

        public LifeValue() {
            mLifeValue = new ClampedValue<float>();
            mHealRateValue = new ClampedValue<float>();
            mLifeValue.Min = 0;
            // The parameterless form leaves both ranges at 0 to 0.
            mLifeValue.Max = 0;
            mHealRateValue.Min = 0;
            mHealRateValue.Max = 0;
        }

        public LifeValue(float _maxlife) {
            mLifeValue = new ClampedValue<float>();
            mHealRateValue = new ClampedValue<float>();
            mLifeValue.Min = 0;
            mLifeValue.Max = _maxlife;
            mHealRateValue.Min = 0;
            mHealRateValue.Max = _maxlife;
        }

        public LifeValue(LifeValue _obj) {
            mLifeValue = new ClampedValue<float>();
            mHealRateValue = new ClampedValue<float>();
            // The range is copied before the value, so the value is set once the copied bounds are
            // in place.
            mLifeValue.Min = _obj.mLifeValue.Min;
            mLifeValue.Max = _obj.mLifeValue.Max;
            mLifeValue.Value = _obj.mLifeValue.Value;
            mHealRateValue.Min = _obj.mHealRateValue.Min;
            mHealRateValue.Max = _obj.mHealRateValue.Max;
        }

        public float PercentageFull() {
            // Divides by a hundredth of the maximum: a value of 30 with a maximum of 200 gives 30
            // / 2 = 15.
            return mLifeValue.Value / (mLifeValue.Max / 100);
        }
    }
}
