/*
 * Serializable data for a base scene object, adding no fields; CreateOriginalObject builds a fresh
 * AdvObjectSceneBase bound to the given manager.
 */
using System;
using ObneZa.AdvSys;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
    [Serializable]
    public class AdvObjectSceneBaseData : AdvObjectGameData
    {
        public AdvObjectSceneBaseData()
        {
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectSceneBase(_mObjectMgrReference);
        }
    }
}
