/*
 * A plain item that can be set to turn into money or experience for whatever container it is moved
 * into, and then remove itself. The two conversion fields are copied by the copy constructor. They
 * are also written to and read back from AdvObjectItemPlainData, so the setting survives a save.
 * Conversion is skipped while the global settings report editor mode, so items placed in the
 * editor are not used up.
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
	public class AdvObjectItemPlain : AdvObjectItem
	{
		#region ================== Constants

		private const string mTokenBaseString = "ITEM";

		#endregion

		#region ================== Delegates

		#endregion

		#region ================== Enums

		/// <summary>
		/// Selects what MovedInsideContainer grants to the receiving object; None turns the
		/// conversion off entirely.
		/// </summary>
		public enum ConvertType
		{
			None,
			Money,
			Experience
		}
		
		#endregion

		#region ================== Variables / Properties

		/// <summary>
		/// Only important if useitemdirectly is set!
		/// </summary>
		public int mConvertMoneyValue;

		/// <summary>
		/// Only important if useitemdirectly is set!
		/// </summary>
		public ConvertType mConvertType;

		#endregion

		#region ================== Constructors


		/// <summary>
		/// New items start with conversion off and an amount of zero.
		/// </summary>
		public AdvObjectItemPlain(ObjectBaseManager _objmgrref): base(_objmgrref)
		{
			mObjectType = AdvSys.AdvObjectManager.AdvObjectType.ItemPlain;

			mConvertMoneyValue = 0;
			mConvertType = ConvertType.None;

		}

		/// <summary>
		/// Copy constructor behind CopyMe; it carries over the conversion type and amount along
		/// with the base state.
		/// </summary>
		public AdvObjectItemPlain( AdvObjectItemPlain _obj )
			: base( _obj )
		{
			mObjectType = AdvSys.AdvObjectManager.AdvObjectType.ItemPlain;

			mConvertMoneyValue = _obj.mConvertMoneyValue;
			mConvertType = _obj.mConvertType;
		}

		/// <summary>
		/// Copies the source item and then rebinds the copy to the given manager.
		/// </summary>
		public AdvObjectItemPlain(ObjectBaseManager _objmgrref, AdvObjectItemPlain _obj): this(_obj)
		{
			mObjectMgrReference = _objmgrref;
		}


		#endregion

		#region ================== Mode-dependent Properties

        public override ObjectBase CopyMe()
		{
			return new AdvObjectItemPlain( this );
		}



		#endregion

		#region ================== Mode-dependent Methods

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		#region INIT

		/// <summary>
		/// Init runs the base setup first and then resets the item to its template data, so any
		/// template values are applied after the base has initialised.
		/// </summary>
		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
		{
			base.Init(_creator, _originator, _activateflag);

			ResetToTemplateData();
		}

		public override void ResetToTemplateData()
		{
			base.ResetToTemplateData();
		}


	
		#endregion


		#region GENERAL

		public override bool IsItem()
		{
			return true;
		}

		/// <summary>
		/// Runs the base container logic first, then converts the item. With Money and an amount of
		/// 50, the receiving object gets ChangeMoney(50) and this item is marked for deletion. With
		/// Experience, the same amount field goes to ChangeExperience.
		/// </summary>
		protected override void MovedInsideContainer(ObjectBase _obj)
		{
			base.MovedInsideContainer(_obj);

			// Check if we have convert functionality turned on
			if(mConvertType != ConvertType.None && !AdvSystem.AdvSysMgr.SysData.mEditorMode)
			{
				// Stays false unless one of the two handled cases ran, so an unhandled conversion
				// type never deletes the item.
				bool tflaguse = false;

				switch(mConvertType)
				{
					case ConvertType.Money:
					{
						_obj.ChangeMoney( mConvertMoneyValue );
						tflaguse = true;
					} break;

					case ConvertType.Experience:
					{
						_obj.ChangeExperience(mConvertMoneyValue);
						tflaguse = true;
					} break;
				}

				if(tflaguse)
				{
					// mark for delete!
					AdvObjectManager tmgr = (AdvObjectManager) mObjectMgrReference;
					// The manager reference is cast to AdvObjectManager here; if it held any other
					// manager type, the cast would throw InvalidCastException.
					tmgr.MarkObjectForDelete(this);
				}
			
			}
		}


		#endregion

		#region VISUAL

		public override void CreateVisuals()
		{
			base.CreateVisuals();

		}



		/// <summary>
		/// Removes all visual presences
		/// </summary>
		protected override void DestroyVisuals(bool _onlyUpdate)
		{
			base.DestroyVisuals(_onlyUpdate);

		}

		#endregion

        #region DEBUG

        public override void DEBUG_DumpObject(BLLog _parselog)
        {
            base.DEBUG_DumpObject(_parselog);

        }

        public override void DEBUG_AddReferences(AdvReferenceList _reflist)
        {
            base.DEBUG_AddReferences(_reflist);
        }

        #endregion

        #region FILE HANDLING

        /// <summary>
        /// The data object's type decides which object is built on restore, so this item saves as
        /// AdvObjectItemPlainData.
        /// </summary>
        public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
        {
            AdvObjectItemPlainData tdata = new AdvObjectItemPlainData();
            this.WriteDataObject(_advsyscontext, tdata);

            return tdata;
        }


        /// <summary>
        /// The two conversion fields are stored before the base class writes the inherited state
        /// into the same data object.
        /// </summary>
        protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            if (!(_dataobj is AdvObjectItemPlainData))
            {
                throw new Exception("Wrong parameter type");
            }

            AdvObjectItemPlainData tdata = (AdvObjectItemPlainData)_dataobj;

            tdata.mConvertMoneyValue = mConvertMoneyValue;
            tdata.mConvertType = mConvertType;

            base.WriteDataObject(_advsyscontext, _dataobj);
        }


        /// <summary>
        /// The base class restores the shared state first, and then the two conversion fields are
        /// read back, in the same pairing that WriteDataObject uses.
        /// </summary>
        public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
        {
            base.RelocateFromDataObject(_advsyscontext, _dataobj);

            if (!(_dataobj is AdvObjectItemPlainData))
            {
                throw new Exception("Wrong parameter type");
            }

            AdvObjectItemPlainData tdata = (AdvObjectItemPlainData)_dataobj;

            this.mConvertMoneyValue = tdata.mConvertMoneyValue;
            this.mConvertType = tdata.mConvertType;
        }

        #endregion


		#endregion
	}
}
