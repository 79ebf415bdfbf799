/*
 * Serializable save record for an item visual, tagged VisualItem by both constructors.
 * CreateOriginalObject rebuilds the live visual through the TypeObjectManager's factory.
 */
using System;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.VisualData.Visual2D;


namespace ObneZa.Visual2D
{
    [Serializable()]
    public class VisualTypeObjectItemData : VisualTypeObjectData
    {
        public VisualTypeObjectItemData()
            : base()
        {
            mObjectType = TypeObjectType.VisualItem;
        }

        public VisualTypeObjectItemData(string _token, bool _active, int _timeinterval, string _gfxtoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualItem;
        }

        public override ObneZa.AdvSys.ObjectBase CreateOriginalObject(ObneZa.AdvSys.ObjectBaseManager _mObjectMgrReference)
        {
            // A manager that is not a TypeObjectManager gives null here, so the call below would
            // throw.
            TypeObjectManager _objmgr = _mObjectMgrReference as TypeObjectManager;
            return _objmgr.CreateNewVisualTypeObject(TypeObjectType.VisualItem);
        }
    }
}
