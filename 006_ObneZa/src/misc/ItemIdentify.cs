/*
 * Serializable pair of graphic references for an item: one for its inventory icon and one for the
 * visual type used when it lies on the ground. Both start as the "not-set" marker; CopyMe and the
 * copy constructor duplicate both strings.
 */
using System;
using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.misc
{
    [Serializable()]
    public class ItemIdentify
    {
        public string mInventoryIcon;
        public string mOngroundIconVisualType;

        public ItemIdentify()
        {
            mInventoryIcon = "not-set";
            mOngroundIconVisualType = "not-set";
        }

        public ItemIdentify(ItemIdentify _obj)
        {
            mInventoryIcon = _obj.mInventoryIcon;
            mOngroundIconVisualType = _obj.mOngroundIconVisualType;
        }

        public virtual ItemIdentify CopyMe()
        {
            return new ItemIdentify(this);
        }
    }
}
