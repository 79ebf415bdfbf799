/*
 * Serializable snapshot of an NPC visual; it carries the VisualNPC type and rebuilds a live object
 * through the type manager.
 */
using System;
using ObneZa.Visual;
using ObneZa.AdvSys;
using ObneZa.AdvType;

namespace ObneZa.Visual2D
{
    [Serializable]
    public class VisualTypeObjectNPCData : VisualTypeObjectData
    {
        public VisualTypeObjectNPCData()
        {
            mObjectType = TypeObjectType.VisualNPC;
        }

        public VisualTypeObjectNPCData(string _token, bool _active, int _timeinterval, string _gfxtoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualNPC;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            // The manager must be a TypeObjectManager; the object is created fresh by type,
            // without this data's token or gfx token.
            TypeObjectManager typemgr = _mObjectMgrReference as TypeObjectManager;
            return typemgr.CreateNewVisualTypeObject(TypeObjectType.VisualNPC);
        }
    }
}
