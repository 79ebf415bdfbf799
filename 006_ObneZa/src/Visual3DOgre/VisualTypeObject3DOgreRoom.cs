/*
 * Defines serializable data for a room visual. It adds a camera token to the Ogre visual data and
 * tags itself with the Visual3DOgreRoom type. CreateOriginalObject asks the type object manager to
 * create a new visual type object of that type.
 */
using System;

using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.Visual;

namespace ObneZa.Visual3DOgre
{
    [Serializable]
    public class VisualTypeObject3DOgreRoomData : VisualTypeObject3DOgreData
    {
        public string mCameraToken;

        public VisualTypeObject3DOgreRoomData()
            : base()
        {
            mObjectType = TypeObjectType.Visual3DOgreRoom;
            // The camera token stays "not-set" unless the full constructor supplies one.
            mCameraToken = "not-set";
        }

        public VisualTypeObject3DOgreRoomData(string _token, bool _active, int _timeinterval, string _gfxtoken, float _orientation, string _camtoken, string _materialname)
            : base(_token, _active, _timeinterval, _gfxtoken, _orientation, _materialname)
        {
            mObjectType = TypeObjectType.Visual3DOgreRoom;
            mCameraToken = _camtoken;
        }

        /// <summary>
        /// The manager is cast with as, so a manager that is not a TypeObjectManager leaves
        /// typeobjmgr null, and the creation call then throws a NullReferenceException. The new
        /// object is built from the type alone, without this data's field values.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
        {
            TypeObjectManager typeobjmgr = _ObjectMgrReference as TypeObjectManager;
            VisualManagerContext visualcontext = null;
            if (typeobjmgr != null)
                visualcontext = typeobjmgr.VisualContextDefaultRef;

            return typeobjmgr.CreateNewVisualTypeObject(TypeObjectType.Visual3DOgreRoom);
        }
    }   // class VisualTypeObject3DOgreRoomData
}   // namespace ObneZa.Visual3DOgre
