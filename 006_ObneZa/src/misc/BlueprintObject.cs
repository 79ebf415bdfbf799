/*
 * Describes a drop blueprint at runtime and converts it to and from a serializable data object. A
 * matching data class exists for the base blueprint and for the item blueprint. The object-to-data
 * methods hide their base versions rather than overriding them, so the base CreateDataObject
 * checks for an item blueprint itself before it builds plain data. In the other direction,
 * CreateObject is virtual, so item data rebuilds an item blueprint. The token field is named
 * mObjectTemplateToken on the object and mObjectToken on the data.
 */
using System;
using Phase.NET.Modules;
using ObneZa.libfunc;
using Phase.NET.Base;
using ObneZa.AdvSys;

namespace ObneZa.misc
{
    [Serializable]
    public class BlueprintObject
    {
        public DropManager.BlueprintObjectType mBlueprintObjectType;

        public String mObjectTemplateToken;
        public String mKeycodeObjectToken;
        public int mPriority;

        public int mLevelRangeIndex;
        public double mExpQualityRangeMin;
        public double mExpQualityRangeMax;
        public bool mRewardQualityRangeActive;

        public Position3D<int> mPos;


        public BlueprintObject()
        {
            mBlueprintObjectType = DropManager.BlueprintObjectType.Base;
            mObjectTemplateToken = "not-set";
            mKeycodeObjectToken = "not-set";
            // -1 marks a blueprint with no level range index assigned.
            mLevelRangeIndex = -1;
            mPriority = 0;
            mExpQualityRangeMin = 0;
            mExpQualityRangeMax = 0;
            mRewardQualityRangeActive = false;
            // (-1, -1, -1) is the default position.
            mPos = new Position3D<int>(-1, -1, -1);
        }


        public override string ToString()
        {
            // For example: "Item (token) Prio: 3".
            return mBlueprintObjectType.ToString() + " (" + mObjectTemplateToken + ") Prio: " + mPriority.ToString();
        }

        public BlueprintObjectData CreateDataObject()
        {
            // This cast is needed because the item CreateDataObject hides the base method instead
            // of overriding it; without it, item blueprints would lose their item type when saved.
            BlueprintObjectItem itemObj = this as BlueprintObjectItem;
            if (itemObj != null)
                return itemObj.CreateDataObject();

            BlueprintObjectData newData = new BlueprintObjectData();
            WriteDataObject(newData);
            return newData;
        }

        public void WriteDataObject(BlueprintObjectData _dataobj)
        {         
            _dataobj.mBlueprintObjectType = mBlueprintObjectType;
            _dataobj.mObjectToken = mObjectTemplateToken;
            _dataobj.mKeycodeObjectToken = mKeycodeObjectToken;
            _dataobj.mPriority = mPriority;
            _dataobj.mLevelRangeIndex = mLevelRangeIndex;
            _dataobj.mExpQualityRangeMin = mExpQualityRangeMin;
            _dataobj.mExpQualityRangeMax = mExpQualityRangeMax;
            _dataobj.mRewardQualityRangeActive = mRewardQualityRangeActive;

            // The position is copied into a new instance so the data and the object never share
            // one Position3D.
            _dataobj.mPos = new Position3D<int>(mPos);
        }

        public void RelocateFromDataObject(BlueprintObjectData _dataobj)
        {
            mBlueprintObjectType = _dataobj.mBlueprintObjectType;
            mObjectTemplateToken = _dataobj.mObjectToken;
            mKeycodeObjectToken = _dataobj.mKeycodeObjectToken;
            mPriority = _dataobj.mPriority;

            mLevelRangeIndex = _dataobj.mLevelRangeIndex;
            mExpQualityRangeMin = _dataobj.mExpQualityRangeMin;
            mExpQualityRangeMax = _dataobj.mExpQualityRangeMax;
            mRewardQualityRangeActive = _dataobj.mRewardQualityRangeActive;

            mPos = new Position3D<int>(_dataobj.mPos);
        }
    }

    [Serializable]
    public class BlueprintObjectItem : BlueprintObject
    {
        public enum ItemType { Invalid, ItemLifeChange, ItemWaffe, ItemRustung, ItemAmmunition,
            ItemPlain, ItemKey};
        
        public ItemType mItemTypeValue;


        public BlueprintObjectItem()
        {
            mBlueprintObjectType = DropManager.BlueprintObjectType.Item;
            mItemTypeValue = ItemType.Invalid;
        }

        public BlueprintObjectItemData CreateDataObject()
        {
            BlueprintObjectItemData newData = new BlueprintObjectItemData();
            WriteDataObject(newData);
            return newData;
        }

        public void WriteDataObject(BlueprintObjectItemData _dataobj)
        {
            _dataobj.mItemTypeValue = mItemTypeValue;
            
            // The cast picks the base overload; without it, overload resolution would choose this
            // method again.
            base.WriteDataObject((BlueprintObjectData)_dataobj);
        }

        public void RelocateFromDataObject(BlueprintObjectItemData _dataobj)
        {           
            // Base fields are restored first, then the item type.
            base.RelocateFromDataObject((BlueprintObjectData)_dataobj);

            mItemTypeValue = _dataobj.mItemTypeValue;
        }
    }

    [Serializable]
    public class BlueprintObjectData
    {
        public DropManager.BlueprintObjectType mBlueprintObjectType;

        public String mObjectToken;
        public String mKeycodeObjectToken;
        public int mPriority;

        public int mLevelRangeIndex;
        public double mExpQualityRangeMin;
        public double mExpQualityRangeMax;
        public bool mRewardQualityRangeActive;

        public Position3D<int> mPos;


        public BlueprintObjectData()
        {
            mBlueprintObjectType = DropManager.BlueprintObjectType.Base;
            mObjectToken = "not-set";
            mKeycodeObjectToken = "not-set";
            mPriority = 0;
            mLevelRangeIndex = 0;
            mExpQualityRangeMin = 0;
            mExpQualityRangeMax = 0;
            mRewardQualityRangeActive = false;
            mPos = new Position3D<int>(-1, -1, -1);
        }

        /// <summary>
        /// Virtual, so data read back as BlueprintObjectItemData produces a BlueprintObjectItem.
        /// </summary>
        public virtual BlueprintObject CreateObject()
        {
            BlueprintObject newObj = new BlueprintObject();
            newObj.RelocateFromDataObject(this);
            return newObj;
        }
    }

    [Serializable]
    public class BlueprintObjectItemData : BlueprintObjectData
    {        
        public BlueprintObjectItem.ItemType mItemTypeValue;
    
        public BlueprintObjectItemData()
        {
            mBlueprintObjectType = DropManager.BlueprintObjectType.Item;
            mItemTypeValue = BlueprintObjectItem.ItemType.Invalid;
        }

        public override BlueprintObject CreateObject()
        {
            BlueprintObjectItem newObj = new BlueprintObjectItem();
            newObj.RelocateFromDataObject(this);
            return newObj;
        }
    }
}
