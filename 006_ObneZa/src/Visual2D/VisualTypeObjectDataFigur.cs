/*
 * Serializable data record for a figure visual. Both constructors stamp it as VisualFigur.
 * CreateOriginalObject turns the record back into a live object by casting the given manager to
 * TypeObjectManager and asking it for a new VisualFigur visual type object.
 */
using System;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.Visual;

namespace ObneZa.Visual2D
{
    [Serializable]
    public class VisualTypeObjectDataFigur : VisualTypeObjectData
    {
        // ****************************************************************

        public VisualTypeObjectDataFigur()
            : base()
        {
            // The type tag matches the kind that CreateOriginalObject requests, so data and object
            // agree.
            mObjectType = TypeObjectType.VisualFigur;
        }

        public VisualTypeObjectDataFigur(string _token, bool _active, int _timeinterval, string _gfxtoken)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            // The token, active flag, time interval and graphic token go to the base; only the
            // type tag is set here.
            mObjectType = TypeObjectType.VisualFigur;
        }

        // ****************************************************************

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager objmgr = _mObjectMgrReference as TypeObjectManager;

            if (objmgr != null)
            {
                VisualManagerContext vcontext = objmgr.VisualContextDefaultRef;
            }

            return objmgr.CreateNewVisualTypeObject(TypeObjectType.VisualFigur);
        }

        // ****************************************************************

    } // class VisualTypeObjectDataFigur
} // namespace ObneZa.Visual2D
