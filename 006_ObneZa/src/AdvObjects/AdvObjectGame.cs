/*
 * Represents a game object in the adventure system that carries a visual token, text information,
 * rarity, blink mode, auto-placement and a concealed state, plus an on/off flag whose changes
 * depend on an enable mode. Instances are built with defaults or cloned through the copy
 * constructors that CopyMe uses. They round-trip through AdvObjectGameData, written by
 * CreateDataObject and WriteDataObject and read back by RelocateFromDataObject. Detection by the
 * player switches the object on only in the EnabledWhenDetected mode. ObjectDisablePermanent
 * clears the flag and changes the mode, so later detections leave the object off.
 */
using System;
using Phase.NET.Base;
using ObneZa.AdvSys;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
    public class AdvObjectGame : AdvObject
    {
        /// <summary>
        /// Returned by GetDynTokenBase as the token base for this type.
        /// </summary>
        private const string mTokenBaseString = "GAME";

        protected string mVisObjToken;
        protected ObjectInformation mObjectInformation;

		/// <summary>
		/// Decides whether detection may change mOperationEnabled; only EnabledWhenDetected is
		/// acted on in PlayerDetectedObject, and PermanentDisabled is the mode that
		/// ObjectDisablePermanent writes.
		/// </summary>
		public enum OperationEnableMode
		{
			EnabledFromStart = 0,
			EnabledRemote = 1,
			EnabledWhenDetected = 2,
			PermanentDisabled = 3
		};

		public enum ConcealedState
		{
			Open = 0,
			CoveredAtStart = 1
		};

		public Seltenheit.SeltenType mSeltenheit;
        public AdvSysSettingData.BlinkyObjectMode mBlinkyMode;
        /// <summary>
        /// Runtime flag read by CheckEnabled and CheckDisabled; ObjectEnable and the property set
        /// it without consulting mOperationEnableMode.
        /// </summary>
        protected bool mOperationEnabled;
		protected OperationEnableMode mOperationEnableMode;
        protected ScreenAutoPlacement mAutoPlacement;
		protected ConcealedState mConcealedStateValue;

        // PROPERTY *****************

        public string VisualObjectToken
        {
            get { return mVisObjToken; }
            set { mVisObjToken = value; }
        }

        public ObjectInformation ObjectInformation
        {
            get { return mObjectInformation; }
            set { mObjectInformation = value; }
        }

        public bool OperationEnabled
        {
            get { return mOperationEnabled; }
            set { mOperationEnabled = value; }
        }

		public OperationEnableMode OperationEnableModeValue
		{
			get { return mOperationEnableMode; }
			set { mOperationEnableMode = value; }
		}

        public ScreenAutoPlacement AutoPlacement
        {
            get { return mAutoPlacement; }
            set { mAutoPlacement = value; }
        }

		public ConcealedState ConcealedStateValue
		{
			get { return mConcealedStateValue; }
			set { mConcealedStateValue = value; }
		}


        public AdvObjectGame(ObjectBaseManager _objmgrref)
            : base(_objmgrref)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Game;
            // The sentinel value that DEBUG_AddReferences checks for, so a token that was never
            // assigned yields no visual reference.
            mVisObjToken = "not-set";
			mSeltenheit = Seltenheit.SeltenType.Common;
            mBlinkyMode = AdvSysSettingData.BlinkyObjectMode.None;
            mOperationEnabled = true;
            mOperationEnableMode = OperationEnableMode.EnabledFromStart;
            mObjectInformation = new ObjectInformation();
            mAutoPlacement = new ScreenAutoPlacement();
			mConcealedStateValue = ConcealedState.Open;
        }



        /// <summary>
        /// Copy constructor behind CopyMe; the information and placement members go through their
        /// own CopyMe calls, while the other fields are assigned directly.
        /// </summary>
        public AdvObjectGame(AdvObjectGame _obj)
            : base(_obj)
        {
            mObjectType = AdvObjectManager.AdvObjectType.Game;
            mObjectInformation = _obj.mObjectInformation.CopyMe();
            mVisObjToken = _obj.mVisObjToken;
            mSeltenheit = _obj.mSeltenheit;
            mBlinkyMode = _obj.mBlinkyMode;
            mOperationEnabled = _obj.mOperationEnabled;
            mOperationEnableMode = _obj.mOperationEnableMode;
            mAutoPlacement = _obj.mAutoPlacement.CopyMe();
			mConcealedStateValue = _obj.mConcealedStateValue;
        }


        /// <summary>
        /// Clones _obj through the copy constructor, then assigns the given manager, so the clone
        /// can belong to a different manager than its source.
        /// </summary>
        public AdvObjectGame(ObjectBaseManager _objmgrref, AdvObjectGame _obj)
            : this(_obj)
        {
            mObjectMgrReference = _objmgrref;
        }


        // VIRTUAL FUNCTIONS **************************************************

        public override ObjectBase CopyMe()
        {
            return new AdvObjectGame(this);
        }

        public override string GetDynTokenBase()
        {
            return mTokenBaseString;
        }


        public override ObjectInformation GetObjectInformation()
        {
            return ObjectInformation;
        }


		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
		{
			base.Init(_creator, _originator, _activateflag);
		}

        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }


        public override string GetShortDescription()
        {
            return mObjectInformation.mShortNameText;
        }


        /// <summary>
        /// Called when the player "detects" the object by clicking at it or uses a machine that
        /// brings it into existence
        /// </summary>
        public override void PlayerDetectedObject()
        {
            // The base handling runs first, whatever the enable mode is.
            base.PlayerDetectedObject();

            // When used: Check if deactivated and switch on
            if (mOperationEnableMode == OperationEnableMode.EnabledFromStart)
                return;
			
			if (mOperationEnableMode == OperationEnableMode.EnabledRemote)
				return;

			// Only this mode changes state here; the other three modes return without touching
			// mOperationEnabled.
			if (mOperationEnableMode == OperationEnableMode.EnabledWhenDetected)
				ObjectEnable();

			if (mOperationEnableMode == OperationEnableMode.PermanentDisabled)
				return;
        }


        public virtual void ObjectEnable()
        {
            mOperationEnabled = true;
        }


        public virtual void ObjectDisable()
        {
            mOperationEnabled = false;
        }


        /// <summary>
        /// Clears the flag through the virtual ObjectDisable, so any override of it runs too. Then
        /// switches the mode so that a later PlayerDetectedObject no longer re-enables the object.
        /// </summary>
        public virtual void ObjectDisablePermanent()
        {
            ObjectDisable();
            mOperationEnableMode = OperationEnableMode.PermanentDisabled;
        }


        public virtual bool CheckEnabled()
        {
            return mOperationEnabled;
        }


        /// <summary>
        /// Always the negation of the flag that CheckEnabled returns.
        /// </summary>
        public virtual bool CheckDisabled()
        {
            if (mOperationEnabled == true)
                return false;

            return true;
        }


        public override void DEBUG_DumpObject(BLLog _parselog)
        {
            base.DEBUG_DumpObject(_parselog);
            _parselog.LogInfo("Visual object token: <" + mVisObjToken + ">");
			_parselog.LogInfo("Seltenheit: <" + mSeltenheit + ">");
            mObjectInformation.DEBUG_DumpObject(_parselog);
        }


        public override void DEBUG_AddReferences(AdvReferenceList _reflist)
        {
            base.DEBUG_AddReferences(_reflist);
            // Skips null and the constructor's "not-set" default, so only an assigned token
            // becomes a VisualToken reference under this object's Token.
            if ((mVisObjToken != null) && (mVisObjToken != "not-set"))
            {
                _reflist.AddReference(new AdvReferenceSimple(this.Token, mVisObjToken, AdvReferenceSimple.SimpleReferenceSpecification.VisualToken));
            }
            // The same sentinel rule applies to the short name, which is reported as a text
            // resource reference.
            if ((ObjectInformation.mShortNameText != null) &&  (ObjectInformation.mShortNameText != "not-set"))
            {
                _reflist.AddReference(new AdvReferenceSimple(this.Token, ObjectInformation.mShortNameText, AdvReferenceSimple.SimpleReferenceSpecification.TextResource));
            }
        }



        /// <summary>
        /// Fills a fresh AdvObjectGameData through WriteDataObject, which also lets the base class
        /// write its part.
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectGameData tmp = new AdvObjectGameData();
            WriteDataObject(_advsyscontext, tmp);
            return tmp;
        }


        /// <summary>
        /// Writes this object's data value(s) to a passed data object
        /// </summary>
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // Rejects any data object that is not AdvObjectGameData before the cast below.
            if (_dataobj is AdvObjectGameData == false)
            {
                throw (new Exception("Wrong parameter type"));
            }

            AdvObjectGameData dataobj = (AdvObjectGameData)_dataobj;
            dataobj.mVisObjToken = mVisObjToken;
            // The information block is passed through the ObjectInformation constructor that takes
            // an instance, instead of being assigned directly.
            dataobj.mObjectInformation = new ObjectInformation(mObjectInformation);
			dataobj.mSeltenheit = mSeltenheit;
            dataobj.mBlinkyMode = mBlinkyMode;
            dataobj.mOperationEnabled = mOperationEnabled;
            dataobj.mOperationEnableMode = mOperationEnableMode;
            dataobj.mAutoPlacement = mAutoPlacement;
			dataobj.mConcealedStateValue = mConcealedStateValue;

            // CALL BASE TO POPULATE PARENT WRITTEN VALUES
            base.WriteDataObject(_advsyscontext, _dataobj);
        }


        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            // The base part is restored before the type check below, so a wrong data object
            // reaches base relocation before this method throws.
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (_dataobj is AdvObjectGameData == false)
            {
                throw (new Exception("Wrong parameter type"));
            }

            AdvObjectGameData dataobj = (AdvObjectGameData)_dataobj;

            mVisObjToken = dataobj.mVisObjToken;
            // Mirrors WriteDataObject, rebuilding the information block through the same
            // constructor.
            mObjectInformation = new ObjectInformation(dataobj.mObjectInformation);
			mSeltenheit = dataobj.mSeltenheit;
            mBlinkyMode = dataobj.mBlinkyMode;
            mOperationEnabled = dataobj.mOperationEnabled;
            mOperationEnableMode = dataobj.mOperationEnableMode;
            mAutoPlacement = dataobj.mAutoPlacement;
			mConcealedStateValue = dataobj.mConcealedStateValue;

        }
    }
}
