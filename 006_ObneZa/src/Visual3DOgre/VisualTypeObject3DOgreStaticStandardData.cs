/*
 * Serializable data of the static standard Ogre visual type. It passes its model data to the Ogre
 * base data and creates a visual type object of the matching kind through the type object manager.
 * Classes derived from it, such as the key data, overwrite the type tag again.
 */
using System;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.Visual;

namespace ObneZa.Visual3DOgre
{
    [Serializable()]
    public class VisualTypeObject3DOgreStaticStandardData : VisualTypeObject3DOgreData
    {
        // /////////////////////////////////////////////////////////////////////////////
        // constructor
        // /////////////////////////////////////////////////////////////////////////////
        public VisualTypeObject3DOgreStaticStandardData()
            : base()
        {
            // Overwrites the Visual3DOgre type set by the base constructor.
            mObjectType = TypeObjectType.Visual3DOgreStaticStandard;
        }

        // /////////////////////////////////////////////////////////////////////////////
        // constructor
        // /////////////////////////////////////////////////////////////////////////////
        public VisualTypeObject3DOgreStaticStandardData(string _token, bool _active, int _timeinterval, string _gfxtoken, float _orientation, string _materialname)
            : base(_token, _active, _timeinterval, _gfxtoken, _orientation, _materialname)
        {
            // Overwrites the type after the base constructor has stored the token, interval,
            // graphic, orientation and material.
            mObjectType = TypeObjectType.Visual3DOgreStaticStandard;
        }


        // /////////////////////////////////////////////////////////////////////////////
        // 
        // /////////////////////////////////////////////////////////////////////////////
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
        {
            // The manager must be a TypeObjectManager for this call to reach
            // CreateNewVisualTypeObject.
            TypeObjectManager type_obj_mgr_ref = _ObjectMgrReference as TypeObjectManager;
            return type_obj_mgr_ref.CreateNewVisualTypeObject(TypeObjectType.Visual3DOgreStaticStandard);
        }
    }
}
