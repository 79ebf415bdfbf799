/*
 * A serializable value type holding one facing flag, with equality that compares only that flag.
 * Outside code gets instances from Left, Right, the copy constructor or
 * default(SimpleOrientation); the default has mFacingLeft false and so equals Right.
 */
using System;

namespace ObneZa.AdvSys
{
    /// <summary>
    /// Facing of an object: to the left or to the right (default)
    /// </summary>
    [Serializable]
    public struct SimpleOrientation
    {
        /// <summary>
        /// true when facing to the left
        /// </summary>
        public bool mFacingLeft;

        public static SimpleOrientation Left
        {
            get { return new SimpleOrientation(true); }
        }

        public static SimpleOrientation Right
        {
            get { return new SimpleOrientation(false); }
        }

        public SimpleOrientation(SimpleOrientation _obj)
        {
            mFacingLeft = _obj.mFacingLeft;
        }

        private SimpleOrientation(bool _facingleft)
        {
            mFacingLeft = _facingleft;
        }

        public static bool operator ==(SimpleOrientation _a, SimpleOrientation _b)
        {
            return _a.mFacingLeft == _b.mFacingLeft;
        }

        public static bool operator !=(SimpleOrientation _a, SimpleOrientation _b)
        {
            return _a.mFacingLeft != _b.mFacingLeft;
        }

        public override bool Equals(object _obj)
        {
            // A boxed value of any other type, or null, compares unequal.
            return (_obj is SimpleOrientation) && (((SimpleOrientation)_obj).mFacingLeft == mFacingLeft);
        }

        public override int GetHashCode()
        {
            // This matches the == operator, because equal flags give equal hashes.
            return mFacingLeft.GetHashCode();
        }
    }
}
