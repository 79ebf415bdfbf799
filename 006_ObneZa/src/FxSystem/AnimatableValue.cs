/*
 * A float value that remembers a default, which starts equal to the value passed to the
 * constructor. IAnimatableValue is an empty base class, so values of different kinds can sit in
 * one collection, such as Effect's name-to-value dictionary.
 */
namespace ObneZa.FxSystem
{
    using System;

    [Serializable]
    public class IAnimatableValue
    {
    }

    [Serializable]
    public class AnimatableFloat : IAnimatableValue
    {
        private float mValue;
        protected float mDefaultValue;

        public AnimatableFloat(float _val)
        {
            this.mValue = _val;
            this.mDefaultValue = _val;
        }

        public virtual float DefaultValue
        {
            get
            {
                return this.mDefaultValue;
            }
            set
            {
                this.mDefaultValue = value;
            }
        }

        public virtual float Value
        {
            get
            {
                return this.mValue;
            }
            set
            {
                this.mValue = value;
            }
        }
    }
}
