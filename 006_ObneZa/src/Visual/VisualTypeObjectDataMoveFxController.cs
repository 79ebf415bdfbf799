/*
 * Serializable data record for the hover-movement controller. It keeps the base visual fields plus
 * the chosen move mode and tags itself as VisualMoveFxController. When rebuilt, it asks the type
 * object manager for a fresh controller.
 */
namespace ObneZa.Visual
{
    using System;
    using ObneZa.AdvType;
    using ObneZa.AdvSys;

    [Serializable]
    public class VisualTypeObjectDataMoveFxController : VisualTypeObjectData
    {
        /// <summary>
        /// The controller copies this back in its RelocateFromDataObject. The parameterless
        /// constructor leaves it at the enum's first value, HoverLight.
        /// </summary>
        public VisualTypeObjectMoveFxController.MoveMode mMoveMode;
        

        public VisualTypeObjectDataMoveFxController()
            : base()
        {
            mObjectType = TypeObjectType.VisualMoveFxController;
        }

        public VisualTypeObjectDataMoveFxController(
                                String _token,
                                bool _active,
                                int _timeinterval,
                                String _gfxtoken, VisualTypeObjectMoveFxController.MoveMode _mode)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.VisualMoveFxController;
            mMoveMode = _mode;
        }

        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            TypeObjectManager l_typemgrref = _mObjectMgrReference as TypeObjectManager;
            // Only the object type is passed here, so the new controller does not get mMoveMode
            // from this call; it reads the mode from the record in RelocateFromDataObject.
            return l_typemgrref.CreateNewVisualTypeObject(TypeObjectType.VisualMoveFxController);
        }
    }
}
