using System;
using ObneZa.AdvType;
using ObneZa.Visual;

namespace ObneZa.Visual3DOgre
{
    /// <summary>
    /// Data base of the visual types that show an object as 3D Ogre model
    /// </summary>
    [Serializable()]
    public abstract class VisualTypeObject3DOgreData : VisualTypeObjectData
    {
        #region data_object_members
        /// <summary>
        /// orientation of the model (angle around the up axis)
        /// </summary>
        public float mOrientation;

        /// <summary>
        /// name of the material used for the model
        /// </summary>
        public string mMaterialName;
        #endregion


        // /////////////////////////////////////////////////////////////////////////////
        // constructor
        // /////////////////////////////////////////////////////////////////////////////
        public VisualTypeObject3DOgreData()
            : base()
        {
            // Derived data constructors run after this one and overwrite the type with their own.
            mObjectType = TypeObjectType.Visual3DOgre;
            mOrientation = 0.0f;
            // "not-set" marks that no material has been chosen.
            mMaterialName = "not-set";
        }

        // /////////////////////////////////////////////////////////////////////////////
        // constructor
        // /////////////////////////////////////////////////////////////////////////////
        public VisualTypeObject3DOgreData(string _token, bool _active, int _timeinterval, string _gfxtoken, float _orientation, string _materialname)
            : base(_token, _active, _timeinterval, _gfxtoken)
        {
            mObjectType = TypeObjectType.Visual3DOgre;
            // Angle around the up axis, 0 by default.
            mOrientation = _orientation;
            mMaterialName = _materialname;
        }
    }
}
