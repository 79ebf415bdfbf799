/*
 * Serializable save record for the figure's extended state box. Both constructors fix the type tag
 * to VisualFigurStateBoxExtended. Reloading asks the type object manager for a fresh visual of
 * that type.
 */
using System;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.Visual;


namespace ObneZa.Visual
{
    [Serializable()]
    // *************************************************************
    public class VisualTypeObjectDataFigurStateBoxExtended : VisualTypeObjectData
    // *************************************************************
    {
        public VisualTypeObjectDataFigurStateBoxExtended()
            : base()
        {
            mObjectType = TypeObjectType.VisualFigurStateBoxExtended;
        }

        public VisualTypeObjectDataFigurStateBoxExtended(string _token, bool _active, int _timeinterval, string _gfxtoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualFigurStateBoxExtended;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            // The manager must be a TypeObjectManager; otherwise the as cast yields null and the
            // next line throws a NullReferenceException.
            TypeObjectManager _objmgr = _mObjectMgrReference as TypeObjectManager;
            return _objmgr.CreateNewVisualTypeObject(TypeObjectType.VisualFigurStateBoxExtended);
        }

    }
}
