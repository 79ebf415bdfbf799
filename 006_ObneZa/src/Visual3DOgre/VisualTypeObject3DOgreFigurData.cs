/*
 * Serializable data of the Ogre figur visual type; it only retags the object type and has the type
 * object manager build a visual type object of the Visual3DOgreFigur kind.
 */
using System;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.Visual;

namespace ObneZa.Visual3DOgre
{
    [Serializable()]
    public class VisualTypeObject3DOgreFigurData : VisualTypeObject3DOgreData
    {
        // /////////////////////////////////////////////////////////////////////////////
        // constructor
        // /////////////////////////////////////////////////////////////////////////////
        public VisualTypeObject3DOgreFigurData()
            : base()
        {
            // Overwrites the Visual3DOgre type that the base constructor set first.
            mObjectType = TypeObjectType.Visual3DOgreFigur;
        }


        // /////////////////////////////////////////////////////////////////////////////
        // 
        // /////////////////////////////////////////////////////////////////////////////
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _ObjectMgrReference)
        {
            // The manager passed in must be a TypeObjectManager, because the next line calls
            // through this cast.
            TypeObjectManager type_obj_mgr_ref = _ObjectMgrReference as TypeObjectManager;
            return type_obj_mgr_ref.CreateNewVisualTypeObject(TypeObjectType.Visual3DOgreFigur);
        }
    }
}
