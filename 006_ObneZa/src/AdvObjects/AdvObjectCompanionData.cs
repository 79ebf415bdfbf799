/*
 * Serializable save data of a companion. It recreates a blank AdvObjectCompanion, and all of its
 * fields are inherited.
 */
using System;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
    [Serializable]
    public class AdvObjectCompanionData : AdvObjectAIControlledData
    {
        public AdvObjectCompanionData()
            : base()
        {
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectCompanion(_mObjectMgrReference);
        }
    }
}
