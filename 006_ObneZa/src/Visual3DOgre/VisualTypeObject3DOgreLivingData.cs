/*
 * Serializable data for a living 3D Ogre visual type object. It adds no fields to the Ogre base
 * data and only sets the Visual3DOgreLiving type tag, so the manager's factory creates the living
 * variant.
 */
using System;

using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;

namespace ObneZa.Visual3DOgre
{
    [Serializable]
    public class VisualTypeObject3DOgreLivingData : VisualTypeObject3DOgreData
    {
        /// <summary>
        /// Gets a standard data template object.
        /// </summary>
        /// <returns>Initialized data object.</returns>
        public VisualTypeObject3DOgreLivingData() : base ()
        {
            // Set after the base constructor, so it replaces any tag the base constructor
            // assigned.
            mObjectType = TypeObjectType.Visual3DOgreLiving;
        }

        public VisualTypeObject3DOgreLivingData(string _token, bool _active, int _timeinterval, string _gfxtoken,
            float _orientation, string _materialname)
            : base (_token, _active, _timeinterval, _gfxtoken, _orientation, _materialname)
        {
            mObjectType = TypeObjectType.Visual3DOgreLiving;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
        {
            TypeObjectManager _tom = _ObjectMgrReference as TypeObjectManager;
            if (_tom != null)
            {
                VisualManagerContext context = _tom.VisualContextDefaultRef;
            }
            // The tag passed here decides which live object the manager creates.
            return _tom.CreateNewVisualTypeObject(TypeObjectType.Visual3DOgreLiving);
        }
    }
}
