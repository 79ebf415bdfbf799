using System;

using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.misc;
using Phase.NET.Modules;

namespace ObneZa.AdvObjects
{
    [Serializable]
    public class AdvObjectItemData : AdvObjectGameData
    {
        /* Specific properties of AdvObjectItem */

        /// <summary>
        /// Einen zusätzlichen Itemstack am Boden.
        /// </summary>
        public ItemStack mItemStack;

        public ItemIdentify mIdentify;
        public OnGroundBehavior mOngroundStatus;
        public Position3D<float> mOngroundIconPos;
        public string mIconResourceToken;

        /// <summary>
        /// Each instance gets its own stack, identify, ground and position objects, so templates
        /// never share these members.
        /// </summary>
        public AdvObjectItemData()
            : base()
        {
            mItemStack = new ItemStack();
            mIdentify = new ItemIdentify();
            mOngroundStatus = new OnGroundBehavior();
            mOngroundIconPos = new Position3D<float>();
            // "not-set" marks an icon token that was never configured.
            mIconResourceToken = "not-set";
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectItem(_mObjectMgrReference);
        }
    } // end of AdvObjectItemData class


    [Serializable]
    public class AdvObjectItemLifeChangeData : AdvObjectItemData
    {
        /// <summary>
        /// Drop list where the new object can be found in.
        /// </summary>
        public AdvObjectModifier.DestinationType mDestinationType;

        /// <summary>
        /// Token for the destination. Meaning depends on @see{ mDestinationType }
        /// </summary>
        public string mDestinationToken;

        /// <summary>
        /// With DestinationType.None and the "not-set" token, no destination drop list is
        /// configured.
        /// </summary>
        public AdvObjectItemLifeChangeData()
            : base()
        {
            mDestinationType = AdvObjectModifier.DestinationType.None;
            mDestinationToken = "not-set";
        }

        /// <summary>
        /// This subclass builds an AdvObjectItemModifierCarrier, not an AdvObjectItem, so the
        /// life-change data gets its own runtime behaviour.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            return new AdvObjectItemModifierCarrier(_mObjectMgrReference);
        }
    } // end of AdvObjectItemLifeChangeData class
} // end of namespace
