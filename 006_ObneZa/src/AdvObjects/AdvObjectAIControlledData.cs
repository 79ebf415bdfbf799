using System;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.AI;

namespace ObneZa.AdvObjects
{
    [Serializable]
    public class AdvObjectAIControlledData : AdvObjectLivingData
    {
        public AIProfileSelector mAIProfileSelector;

        /// <summary>
        /// Gets a standard data template object.
        /// </summary>
        /// <returns>Initialized data object.</returns>
        public AdvObjectAIControlledData()
            : base()
        {
            mAIProfileSelector = null;
        }

        /// <summary>
        /// Pairs this data template with its runtime class, so every object built from it is an
        /// AdvObjectAIControlled.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectAIControlled(_mObjectMgrReference);
        }
    } // end of AdvObjectAIControlledData class
} // end of namespace
