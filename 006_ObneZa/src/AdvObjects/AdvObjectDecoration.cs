/*
 * Defines a decoration adventure object whose only state of its own is a visual-object token
 * string, which is kept in step through copying, saving and loading. Each constructor sets the
 * object type to Decoration, and CopyMe goes through the copy constructor. The manager-aware
 * constructor copies first and then rebinds the manager reference. Saving creates a decoration
 * data object and writes the token before the base fields; loading restores the base fields first
 * and then the token. Init, reset and the visual methods add nothing beyond the base class.
 */
using System;

using Phase.NET.Modules;
using Phase.NET.Base;

using ObneZa.Defines;
using ObneZa.AdvSys;
using ObneZa.res;
using ObneZa.Visual;

namespace ObneZa.AdvObjects
{
    /// <summary>
    /// A decoration element.
    /// </summary>
    public class AdvObjectDecoration : AdvObject
    {
        #region Attributes
        /// <summary>
        /// Returned by GetDynTokenBase as the base token, and shared by every decoration because it
        /// is a constant.
        /// </summary>
        private const string mTokenBaseString = "DECO";
        private string mVisObjToken;	// object visugenor token
        #endregion

        #region Properties
        /// <summary>
        /// VisualObjectToken
        /// </summary>
        public string VisualObjectToken
        {
            get { return this.mVisObjToken; }
            set { this.mVisObjToken = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// empty constructor
        /// </summary>
        public AdvObjectDecoration(ObjectBaseManager _objmgrref)
            : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Decoration;
            // Placeholder until a token is assigned through VisualObjectToken or loaded from data;
            // a decoration saved before that writes this text as its token.
            mVisObjToken = "not-set";
        }
        /// <summary>
        /// Copy-Constructor
        /// </summary>
        public AdvObjectDecoration(AdvObjectDecoration _obj)
            : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Decoration;
            // Strings are immutable, so sharing the source's token reference still gives an
            // independent copy.
            mVisObjToken = _obj.mVisObjToken;
        }
        public AdvObjectDecoration(ObjectBaseManager _objmgrref, AdvObjectDecoration _obj)
            : this(_obj)
        {
            // The copy constructor runs first, then this replaces the manager reference, so the
            // copy can be bound to a different manager than its source.
            mObjectMgrReference = _objmgrref;
        }
        #endregion

        #region ObjectBase functions
        /// <summary>
        /// Create a copy
        /// </summary>
        public override ObjectBase CopyMe()
        {
            return new AdvObjectDecoration(this);
        }

        /// <summary>
        /// Return the base token for storing in the manager's hashtable
        /// </summary>
        public override string GetDynTokenBase()
        {
            return mTokenBaseString;
        }

        /// <summary>
        /// "Constructor"
        /// </summary>
        public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
        {
            // Unlike the armor item, Init here does not call ResetToTemplateData; it only forwards
            // to the base.
            base.Init(_creator, _originator, _activateflag);
        }

        /// <summary>
        /// Reset the object to its construction values
        /// </summary>
        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }
        #endregion

        #region Handle visuals
        public override void CreateVisuals()
        {
            base.CreateVisuals();
        }
        protected override void DestroyVisuals(bool _onlyUpdate)
        {
            base.DestroyVisuals(_onlyUpdate);
        }
        #endregion

        #region Save and load (object-tracking)
        /// <summary>
        /// New function for creating custom DataObject
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectDecorationData data = new AdvObjectDecorationData();
            WriteDataObject(_advsyscontext, data);
            return data;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Any other data class, including a plain base data object, throws before anything is
            // written.
            if (!(_dataobj is AdvObjectDecorationData))
                throw new Exception("Wrong parameter type");

            AdvObjectDecorationData data = (AdvObjectDecorationData)_dataobj;
            data.mVisObjToken = mVisObjToken;
            // The token is written before the base fields, and the base call receives the same
            // data object.
            base.WriteDataObject(_advsyscontext, _dataobj);
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Base state is restored before the type check, so on a wrong data type the base call
            // has already run when the exception is thrown.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is AdvObjectDecorationData))
                throw new Exception("Wrong parameter type");

            AdvObjectDecorationData data = (AdvObjectDecorationData)_dataobj;
            mVisObjToken = data.mVisObjToken;
        }
        #endregion
    }
}
