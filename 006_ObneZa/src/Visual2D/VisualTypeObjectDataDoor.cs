/*
 * Serializable saved form of a door visual that adds no fields of its own. Both constructors set
 * the object type to VisualDoor, and CreateOriginalObject turns the data back into a live door
 * visual by asking the TypeObjectManager for a new VisualDoor object.
 */
namespace ObneZa.Visual2D
{
    using System;
    using System.Runtime.CompilerServices;
    using ObneZa.AdvSys;
    using ObneZa.AdvType;
    using ObneZa.Visual;

    [Serializable]
    public class VisualTypeObjectDataDoor : VisualTypeObjectData
    {
        public VisualTypeObjectDataDoor()
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualDoor;
        }

        public VisualTypeObjectDataDoor(string _token, bool _active, int _timeinterval, string _gfxtoken) : base(_token, _active, _timeinterval, _gfxtoken)
        {
            this.mObjectType = ObneZa.AdvType.TypeObjectType.VisualDoor;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager tmgr = _mObjectMgrReference as TypeObjectManager;
            return tmgr.CreateNewVisualTypeObject(ObneZa.AdvType.TypeObjectType.VisualDoor);
        }
    }
}
