/*
 * Defines serializable data for a collision-frame visual. It adds a 3D Size to the Ogre visual
 * data and tags itself with the Visual3DOgreCollisionFrame type. CreateOriginalObject asks the
 * type object manager to create a new visual type object of that type.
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
    public class VisualTypeObject3DOgreCollisionFrameData : VisualTypeObject3DOgreData
    {
        public Position3D<float> Size;

        public VisualTypeObject3DOgreCollisionFrameData()
            : base()
        {
            mObjectType = TypeObjectType.Visual3DOgreCollisionFrame;
            // The default size is 1 on each axis; the other constructor takes the size from its
            // caller.
            Size = new Position3D<float>(1.0f, 1.0f, 1.0f);
        }

        public VisualTypeObject3DOgreCollisionFrameData(string _token, bool _active, int _timeinterval, string _gfxtoken, float _orientation, string _materialname, Position3D<float> _size)
            : base(_token, _active, _timeinterval, _gfxtoken, _orientation, _materialname)
        {
            mObjectType = TypeObjectType.Visual3DOgreCollisionFrame;
            Size = _size;
        }

        /// <summary>
        /// The manager is cast with as, so a manager that is not a TypeObjectManager leaves
        /// typeobjmgr null, and the creation call then throws a NullReferenceException. The new
        /// object is built from the type alone; none of this data's field values are passed to it
        /// here.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
        {
            TypeObjectManager typeobjmgr = _ObjectMgrReference as TypeObjectManager;
            VisualManagerContext visualcontext = null;
            if (typeobjmgr != null)
                visualcontext = typeobjmgr.VisualContextDefaultRef;

            return typeobjmgr.CreateNewVisualTypeObject(TypeObjectType.Visual3DOgreCollisionFrame);
        }
    }   // VisualTypeObject3DOgreCollisionFrameData
}   // namespace ObneZa.Visual3DOgre
