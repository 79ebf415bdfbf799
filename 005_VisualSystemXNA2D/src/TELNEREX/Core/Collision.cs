/*
 * Pairs two objects that have collided: the constructor stores both, and Object1 and Object2
 * return them unchanged, with no setter to replace them later.
 */
using Phase.NET.GfxBase;

namespace TELNEREX.Core
{
    public class Collision : ICollision
    {
        public override IObjectBase Object1
        {
            get { return mObject1; }
        }

        public override IObjectBase Object2
        {
            get { return mObject2; }
        }

        public Collision(ObjectBase _obj1, ObjectBase _obj2)
        {
            mObject1 = _obj1;
            mObject2 = _obj2;
        }

        #region Private class fields

        private ObjectBase mObject1;

        private ObjectBase mObject2;

        #endregion
    }
}
