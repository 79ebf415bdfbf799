/*
 * Warp point object that adds one float, mWorkingRange, to the base AdvObject, plus its
 * serializable data counterpart. Copying, initialising, resetting and visual cleanup defer to the
 * base, and CreateVisuals creates nothing. Saving runs CreateDataObject then WriteDataObject;
 * loading runs CreateOriginalObject on the data class, then RelocateFromDataObject. Both write and
 * relocate handle base fields before the range.
 */
using System;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.FxSystem;
using ObneZa.Visual;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
	public class AdvObjectWarpPoint : AdvObject
	{
		private const string	mTokenBaseString = "WARPP";
        /// <summary>
        /// Starts at 0; within this class only copying, saving and restoring touch it.
        /// </summary>
        private float mWorkingRange;
        public float WorkingRange { get { return mWorkingRange; } set { mWorkingRange = value; } }
		public AdvObjectWarpPoint( ObjectBaseManager _objmgrref) : base( _objmgrref )
		{
            mObjectType = AdvObjectManager.AdvObjectType.WarpPoint;
            mWorkingRange = 0;
		}

		public AdvObjectWarpPoint(AdvObjectWarpPoint _obj) : base (_obj)
		{
            mObjectType = AdvObjectManager.AdvObjectType.WarpPoint;
            mWorkingRange = _obj.mWorkingRange;
		}

		/// <summary>
		/// Copies _obj, then binds the copy to _objmgrref.
		/// </summary>
		public AdvObjectWarpPoint( ObjectBaseManager _objmgrref, AdvObjectWarpPoint _obj) : this ( _obj )
		{
			mObjectMgrReference = _objmgrref;
		}

		override public ObjectBase CopyMe()
		{
			return new AdvObjectWarpPoint(this);
		}
		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
        {
			base.Init (_creator, _originator, _activateflag);
        }
        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		/// <summary>
		/// Left empty, so a warp point shows no visuals of its own.
		/// </summary>
		public override void CreateVisuals()
		{
            

        }
		protected override void DestroyVisuals(bool _onlyUpdate)
        {
			base.DestroyVisuals(_onlyUpdate);
        }
		public override void DEBUG_AddReferences(AdvReferenceList _reflist)
		{
			base.DEBUG_AddReferences(_reflist);
           
		}
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			AdvObjectWarpPointData data = new AdvObjectWarpPointData();

			WriteDataObject( _advsyscontext, data );

			return data;
		}
		/// <summary>
		/// The base writes into _dataobj before the type check, so a data object of the wrong type
		/// is already partly filled when the exception is thrown.
		/// </summary>
		override protected void WriteDataObject( AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.WriteDataObject (_advsyscontext, _dataobj);

            if (!(_dataobj is AdvObjectWarpPointData)) { throw new Exception("Wrong parameter type"); }

                AdvObjectWarpPointData workdataobj = (AdvObjectWarpPointData)_dataobj;

            workdataobj.mWorkingRange = mWorkingRange;
		}
		override public void RelocateFromDataObject( AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			
            if (!(_dataobj is AdvObjectWarpPointData)) { throw new Exception("Wrong parameter type"); }

			AdvObjectWarpPointData workdataobj = (AdvObjectWarpPointData)_dataobj;

            mWorkingRange = workdataobj.mWorkingRange;
		}
	}

	[Serializable]
	public class AdvObjectWarpPointData : AdvObjectData
	{
	    public float mWorkingRange;

		public AdvObjectWarpPointData()
		{
            mWorkingRange = 0;
		}
		/// <summary>
		/// Returns a fresh warp point with range 0; RelocateFromDataObject restores the saved range
		/// afterwards.
		/// </summary>
		override public ObjectBase CreateOriginalObject( ObjectBaseManager _mObjectMgrReference )
		{
			return new AdvObjectWarpPoint( _mObjectMgrReference);
		}
	}
}
