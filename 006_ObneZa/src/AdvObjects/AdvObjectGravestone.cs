/*
 * A gravestone object built on top of the plain item type and tagged with its own object type. It
 * reports "GRAVESTONE" as its dynamic token base, and it is saved through AdvObjectGravestoneData.
 * Fading out is replaced by an immediate request for deletion. The init, reset and visual
 * overrides only pass the call on to the base class.
 */
#region ================== Namespaces

using System;

using Phase.NET.Base;

using ObneZa.libfunc;

using ObneZa.AdvSys;

using ObneZa.Visual2D;

#endregion

namespace ObneZa.AdvObjects
{
	public class AdvObjectGravestone : AdvObjectItemPlain
	{
		#region ================== Constants

		/// <summary>
		/// Returned by GetDynTokenBase in place of the base item's "ITEM" string.
		/// </summary>
		private const string mTokenBaseString = "GRAVESTONE";

		#endregion

		#region ================== Delegates

		#endregion

		#region ================== Enums

		#endregion

		#region ================== Variables / Properties

		#endregion

		#region ================== Constructors


        public AdvObjectGravestone(ObjectBaseManager _objmgrref)
            : base(_objmgrref)
		{
            mObjectType = AdvObjectManager.AdvObjectType.Gravestone;
		}

		/// <summary>
		/// Copy constructor used by CopyMe; the object type is set again here because the base copy
		/// constructor sets its own ItemPlain type.
		/// </summary>
		public AdvObjectGravestone( AdvObjectGravestone _obj )
			: base( _obj )
		{
            mObjectType = AdvObjectManager.AdvObjectType.Gravestone;
		}

		/// <summary>
		/// Builds a copy first and then attaches it to the given manager, so the copy can belong to
		/// a different manager than the source.
		/// </summary>
		public AdvObjectGravestone(ObjectBaseManager _objmgrref, AdvObjectGravestone _obj)
			: this(_obj)
		{
			mObjectMgrReference = _objmgrref;
		}


		#endregion

		#region ================== Mode-dependent Properties

        public override ObjectBase CopyMe()
		{
			return new AdvObjectGravestone( this );
		}



		#endregion

		#region ================== Mode-dependent Methods

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		#region INIT

		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
		{
			base.Init(_creator, _originator, _activateflag);
		}

		public override void ResetToTemplateData()
		{
			base.ResetToTemplateData();
		}


	
		#endregion


		#region GENERAL

		#endregion

		#region VISUAL

        public override void CreateVisuals()
        {
            base.CreateVisuals();
        }

        protected override void DestroyVisuals(bool _onlyUpdate)
        {
            base.DestroyVisuals(_onlyUpdate);
        }


		#endregion

        #region FADEOUT

        /// <summary>
        /// The delay is ignored: the object is handed straight to the manager's delete list, with
        /// no fade step.
        /// </summary>
        public override void FadeOutAndDelete( int _timedelay)
        {
            mObjectMgrReference.MarkObjectForDelete(this);
        }

        #endregion

        #region FILE HANDLING

        /// <summary>
        /// Creates a gravestone-specific data object so that restoring it goes through
        /// AdvObjectGravestoneData.CreateOriginalObject and yields a gravestone again.
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectGravestoneData tdata = new AdvObjectGravestoneData();
            this.WriteDataObject(_advsyscontext, tdata);

            return tdata;
        }


        /// <summary>
        /// Rejects any data object that is not gravestone data, then passes that same object to the
        /// base class writer. The gravestone itself adds no fields of its own.
        /// </summary>
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            if (!(_dataobj is AdvObjectGravestoneData))
            {
                throw new Exception("Wrong parameter type");
            }

            AdvObjectGravestoneData tdata = (AdvObjectGravestoneData)_dataobj;

            base.WriteDataObject(_advsyscontext, _dataobj);
        }


        /// <summary>
        /// The base restore runs first; the type check after it guards only this class's part,
        /// which reads nothing yet.
        /// </summary>
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is AdvObjectGravestoneData))
            {
                throw new Exception("Wrong parameter type");
            }

            AdvObjectGravestoneData tdata = (AdvObjectGravestoneData)_dataobj;

        }

        #endregion

		#endregion
	}
}
