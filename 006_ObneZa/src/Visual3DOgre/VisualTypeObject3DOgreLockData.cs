/*
 * Serializable save data for a lock's 3D visual. It reuses the static standard 3D data fields and
 * only retags them as Visual3DOgreLock, and that tag selects which visual type the manager
 * creates.
 */
using System;

using Phase.NET;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using Phase.NET.Base;

using ObneZa;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.Visual;
using ObneZa.AdvType;


namespace ObneZa.Visual3DOgre
{
    [Serializable]
    public class VisualTypeObject3DOgreLockData : VisualTypeObject3DOgreStaticStandardData
    {
        public VisualTypeObject3DOgreLockData() : base()
        {
            mObjectType = TypeObjectType.Visual3DOgreLock;
        }

        public VisualTypeObject3DOgreLockData(string _token, bool _active, int _timeinterval, string _gfxtoken, float _orientation, string _materialname)
            : base(_token, _active, _timeinterval, _gfxtoken, _orientation, _materialname)
        {
            mObjectType = TypeObjectType.Visual3DOgreLock;
        }


        /// <summary>
        /// Asks the TypeObjectManager for a new Visual3DOgreLock object. The inherited data fields
        /// are not applied here.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
        {
            TypeObjectManager totm = _ObjectMgrReference as TypeObjectManager;
            if (totm != null)
            {
                VisualManagerContext vmc = totm.VisualContextDefaultRef;
            }
            return totm.CreateNewVisualTypeObject(TypeObjectType.Visual3DOgreLock);
        }
    }
}
