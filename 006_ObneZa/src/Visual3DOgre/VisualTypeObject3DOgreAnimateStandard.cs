/*
 * Serialisable data for an animated 3D visual type. It tags itself with
 * TypeObjectType.Visual3DOgreAnimateStandard, carries an animation token on top of the base data,
 * and asks a TypeObjectManager to build the matching runtime object.
 */
using System;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using Phase.NET.Modules;
using Phase.NET.GfxBase;
using ObneZa.libfunc;
using ObneZa.Visual;
using System.Xml.Serialization;
using System.Drawing.Design;
using Phase.NET.Base;

namespace ObneZa.Visual3DOgre
{
    [Serializable()]
    public class VisualTypeObject3DOgreAnimateStandardData : VisualTypeObject3DOgreData
    {
        #region data_object_members
        public string mAnimationToken;
        #endregion


        // /////////////////////////////////////////////////////////////////////////////
        // constructor
        // /////////////////////////////////////////////////////////////////////////////
        public VisualTypeObject3DOgreAnimateStandardData()
            : base()
        {
            mObjectType = TypeObjectType.Visual3DOgreAnimateStandard;
            // Stays "not-set" until a real token is given.
            mAnimationToken = "not-set";
        }

        // /////////////////////////////////////////////////////////////////////////////
        // constructor
        // /////////////////////////////////////////////////////////////////////////////
        public VisualTypeObject3DOgreAnimateStandardData(string _token, bool _active, int _timeinterval, string _gfxtoken, float _orientation, string _camtoken, string _materialname)
            : base(_token, _active, _timeinterval, _gfxtoken, _orientation, _materialname)
        {
            mObjectType = TypeObjectType.Visual3DOgreAnimateStandard;
            // The value passed as _camtoken becomes mAnimationToken and isn't handed to the base
            // constructor, which gets the other six arguments.
            mAnimationToken = _camtoken;
        }


        // /////////////////////////////////////////////////////////////////////////////
        // 
        // /////////////////////////////////////////////////////////////////////////////
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
        {
            TypeObjectManager type_obj_mgr_ref = _ObjectMgrReference as TypeObjectManager;

            VisualManagerContext context = null;
            if (type_obj_mgr_ref != null)
            {
                context = type_obj_mgr_ref.VisualContextDefaultRef;
            }
            // The new object comes from the manager's factory for this type alone, and none of
            // this data object's fields is passed along.
            return type_obj_mgr_ref.CreateNewVisualTypeObject(TypeObjectType.Visual3DOgreAnimateStandard);
        }
    }
}
