/*
 * Serializable data record for the ground icon visual; both constructors tag it as
 * VisualGroundIcon, and CreateOriginalObject asks the type object manager for a new live object of
 * that type.
 */
using System;

using ObneZa.AdvType;
using ObneZa.AdvSys;

using BraroVel;

namespace ObneZa.Visual
{
    [Serializable]
    public class VisualTypeObjectDataItemGroundIcon : VisualTypeObjectData
    {
        public VisualTypeObjectDataItemGroundIcon()
        {
            mObjectType = TypeObjectType.VisualGroundIcon;
        }
        // --------------------------------------------------------------------------------

        public VisualTypeObjectDataItemGroundIcon(string _token, bool _active, int _timeinterval, string _gfxtoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualGroundIcon;
        }
        // --------------------------------------------------------------------------------
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            // The as cast gives null for any other manager type, and the next call then throws
            // NullReferenceException.
            TypeObjectManager _tobjmgr = _mObjectMgrReference as TypeObjectManager;
            return _tobjmgr.CreateNewVisualTypeObject(TypeObjectType.VisualGroundIcon);
        }
    }
}
