/*
 * Defines an armor item that adds combat info (an attack dimension type and value) and a
 * resistance modifier to the base item, plus a serializable data class that carries these values
 * for saving and loading. Constructors give each instance its own KampfInfoData and
 * ResistDimension, and the copy constructor builds new ones from the source's. The object reports
 * itself as an equipable armor item and answers true only for the Rustung game type. Saving copies
 * the two combat fields and a new resistance object into the data object before the base fields;
 * loading restores the base first, then copies the same values back.
 */
using System;
using System.Windows.Forms;

using Phase.NET.Modules;
using Phase.NET.Base;

using ObneZa.Defines;
using ObneZa.AdvSys;
using ObneZa.res;

using ObneZa.Visual;
using ObneZa.midenor;

namespace ObneZa.AdvObjects
{
    /// <summary>
    /// An object that can be equipped as armor.
    /// It has additional attributes (attack type and value, resistance modifier)
    /// </summary>
    public class AdvObjectItemRustung : AdvObjectItem
    {
        #region Attributes
        /// <summary>
        /// Returned by GetDynTokenBase as the base token for this type.
        /// </summary>
        private const string mTokenBaseString = "RUSTUNG";
        /// <summary>
        /// Created by every constructor; saving and loading copy its two fields in place instead of
        /// replacing the instance.
        /// </summary>
        private KampfInfoData mKampfInfoData;
        /// <summary>
        /// Protected so subclasses can use it directly; the copy constructor, saving and loading
        /// each build a new ResistDimension instead of sharing one.
        /// </summary>
        protected ResistDimension mResistanceModifier;
        #endregion

        #region Properties
        /// <summary>
        /// KampfInfoData
        /// </summary>
        public KampfInfoData KampfInfoData
        {
            get { return this.mKampfInfoData; }
            set { this.mKampfInfoData = value; }
        }

        /// <summary>
        /// ResistanceModifier
        /// </summary>
        public ResistDimension ResistanceModifier
        {
            get { return mResistanceModifier; }
            set { mResistanceModifier = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_objmgrref"></param>
        public AdvObjectItemRustung(ObjectBaseManager _objmgrref)
            : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.ItemRustung;

            mKampfInfoData = new KampfInfoData();
            mResistanceModifier = new ResistDimension();
        }
        /// <summary>
        /// Copy-Constructor
        /// </summary>
        public AdvObjectItemRustung(AdvObjectItemRustung _obj)
            : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.ItemRustung;

            // New instances are built from the source's, so the copy does not share these objects
            // with the source.
            mKampfInfoData = new KampfInfoData(_obj.mKampfInfoData);
            mResistanceModifier = new ResistDimension(_obj.mResistanceModifier);
        }
        public AdvObjectItemRustung(ObjectBaseManager _objmgrref, AdvObjectItemRustung _obj)
            : this(_obj)
        {
            // The copy constructor runs first, then the copy is bound to the given manager.
            mObjectMgrReference = _objmgrref;
        }
        #endregion

        #region ObjectBase functions
        /// <summary>
        /// Create a copy
        /// </summary>
        public override ObjectBase CopyMe()
        {
            return new AdvObjectItemRustung(this);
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
            base.Init(_creator, _originator, _activateflag);
            // Reset here only forwards to the base reset, so Init amounts to base Init followed by
            // the base reset.
            ResetToTemplateData();
        }

        /// <summary>
        /// Reset the object to its construction values
        /// </summary>
        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }
        #endregion

        #region AdvObject functions
        /// <summary>
        /// This function allows game instance to check into actions on an object type
        /// </summary>
        public override bool GameTypeCheck(AdvObjectManager.GameType _gametype)
        {
            // Only GameType.Rustung returns true; every other value falls through to false.
            switch (_gametype)
            {
                case AdvObjectManager.GameType.Rustung:
                    return true;
            }
            return (false);
        }

        public override bool IsEquipable()
        {
            return true;
        }
        public override bool IsArmor()
        {
            return true;
        }

        public override bool IsItem()
        {
            return true;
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

        #region Debug functions
        public override void DEBUG_DumpObject(BLLog _parselog)
        {
            base.DEBUG_DumpObject(_parselog);
        }

        public override void DEBUG_AddReferences(AdvReferenceList _reflist)
        {
            base.DEBUG_AddReferences(_reflist);
        }
        #endregion

        #region Save and load (object-tracking)
        /// <summary>
        /// New function for creating custom DataObject
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectItemRustungData data = new AdvObjectItemRustungData();
            WriteDataObject(_advsyscontext, data);
            return data;
        }

        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Any other data class throws before a field is written.
            if (!(_dataobj is AdvObjectItemRustungData))
                throw new Exception("Wrong parameter type");

            AdvObjectItemRustungData data = (AdvObjectItemRustungData)_dataobj;
            // Fields are copied into the KampfInfoData the data object created in its constructor,
            // so that instance is kept.
            data.mKampfInfoData.mAttackDimensionType = mKampfInfoData.mAttackDimensionType;
            data.mKampfInfoData.mKampfValue = mKampfInfoData.mKampfValue;
            // A new ResistDimension is stored so the saved data does not share the live object's
            // modifier.
            data.mResistanceModifier = new ResistDimension(mResistanceModifier);
            base.WriteDataObject(_advsyscontext, _dataobj);
        }

        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Base state is restored before the type check, so on a wrong data type the base call
            // has already run when the exception is thrown.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is AdvObjectItemRustungData))
                throw new Exception("Wrong parameter type");

            AdvObjectItemRustungData data = (AdvObjectItemRustungData)_dataobj;
            // Values go into the object's existing KampfInfoData, while the resistance modifier
            // below is replaced by a new instance built from the data's.
            mKampfInfoData.mAttackDimensionType = data.mKampfInfoData.mAttackDimensionType;
            mKampfInfoData.mKampfValue = data.mKampfInfoData.mKampfValue;
            mResistanceModifier = new ResistDimension(data.mResistanceModifier);
        }
        #endregion
    }

    /// <summary>
    /// data holding variables for server storage
    /// </summary>
    [Serializable]
    public class AdvObjectItemRustungData : AdvObjectItemData
    {
        /// <summary>
        /// Written field by field by WriteDataObject, which relies on this constructor having
        /// created it.
        /// </summary>
        public KampfInfoData mKampfInfoData;
        public ResistDimension mResistanceModifier;

        public AdvObjectItemRustungData()
            : base()
        {
            mKampfInfoData = new KampfInfoData();

            mResistanceModifier = new ResistDimension();
        }

        /// <summary>
        /// Returns a fresh armor object bound to the given manager and holding only constructor
        /// defaults; the values stored in this data object are not applied here.
        /// </summary>
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            AdvObjectItemRustung newcollect = new AdvObjectItemRustung(_mObjectMgrReference);

            return newcollect;
        }
    }
}
