/*
 * Serializable record for a projectile's 3D visual. Both constructors tag it with the
 * Visual3DOgreProjectile type, and the full one forwards token, activity, interval, graphics
 * token, orientation and material to the base. CreateOriginalObject asks the TypeObjectManager for
 * a new object of that type.
 */
using System;
using System.Xml.Serialization;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.Visual;
using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.libfunc;


namespace ObneZa.Visual3DOgre
{
    //
    // Stellt eine Visuelle Repraesentation eines Visual3DOgreProjectile dar
    //
    [Serializable]
    public class VisualTypeObject3DOgreProjectileData : VisualTypeObject3DOgreData
    {
        /// <summary>
        /// Parameterless so the record can be created empty before its fields are filled.
        /// </summary>
        public VisualTypeObject3DOgreProjectileData()
        {
            mObjectType = TypeObjectType.Visual3DOgreProjectile;
        }
        public VisualTypeObject3DOgreProjectileData(String _token, bool _active, int _timeinterval, String _gfxtoken, float _orientation, String _materialname)
            : base(_token, _active, _timeinterval, _gfxtoken, _orientation, _materialname)
        {
            mObjectType = TypeObjectType.Visual3DOgreProjectile;
        }
        /// <summary>
        /// The new object is created from the type alone; none of this record's fields are passed
        /// to it here.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
        {
            TypeObjectManager _mTypeObjectMgrReference = _ObjectMgrReference as TypeObjectManager;
            if (_mTypeObjectMgrReference != null)
            {
                object visualcontext = _mTypeObjectMgrReference.VisualContextDefaultRef;
            }
            return _mTypeObjectMgrReference.CreateNewVisualTypeObject(TypeObjectType.Visual3DOgreProjectile);
        }
    }
}
