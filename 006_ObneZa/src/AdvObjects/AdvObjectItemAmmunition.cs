/*
 * Models an ammunition item that carries a current count, the weapon type it fits and a reload
 * count, and carries those three values through copying, merging and save data. CopyMe and the
 * copy constructors duplicate them. Merge adds another ammunition object's count into this one
 * when the types match. WriteDataObject and RelocateFromDataObject move the values to and from
 * AdvObjectItemAmmunitionData, which can also create a fresh default object from a manager
 * reference.
 */
using System;
using Phase.NET.Modules;
using ObneZa.AdvSys;
using System.Xml.Serialization;
using Phase.NET.Base;

namespace ObneZa.AdvObjects
{
	public class AdvObjectItemAmmunition : AdvObjectItem
	{
		/// <summary>
		/// Returned by GetDynTokenBase as the token base for this item kind.
		/// </summary>
		private const string		mTokenBaseString = "AMMO";

		// currently actual for WEAPON type
		protected int				mAmmunitionCountActual;

		// in which weapon type can this ammunition be used
		private int					mAmmoType;

		// animated weapons must not be reloaded after every successfull fire
		private int					mAmmoCountReload;

		public int AmmunitionActual
		{
			get { return mAmmunitionCountActual; }
			set { mAmmunitionCountActual = value;  }
		}

		public int AmmoType
		{
			get { return mAmmoType; }
			set { mAmmoType = value;  }
		}

		public int AmmoCountReload
		{
			get { return mAmmoCountReload; }
			set { mAmmoCountReload = value;  }
		}

		public AdvObjectItemAmmunition(ObjectBaseManager _objmgrref)
			: base(_objmgrref)
		{
			// set AdvObject Member
			mObjectType = ObneZa.AdvSys.AdvObjectManager.AdvObjectType.ItemAmmunition;

			// A new object starts with all three counts at zero.
			mAmmunitionCountActual = 0;
			mAmmoType = 0;
			mAmmoCountReload = 0;
		}

		public AdvObjectItemAmmunition(AdvObjectItemAmmunition _obj)
			: base(_obj)
		{
			mObjectType = ObneZa.AdvSys.AdvObjectManager.AdvObjectType.ItemAmmunition;

			mAmmunitionCountActual = _obj.mAmmunitionCountActual;
			mAmmoType = _obj.mAmmoType;
			mAmmoCountReload = _obj.mAmmoCountReload;
		}

		/// <summary>
		/// Copies every field from _obj through the copy constructor first, then replaces the
		/// manager reference with the given one.
		/// </summary>
		public AdvObjectItemAmmunition(ObjectBaseManager _objmgrref, AdvObjectItemAmmunition _obj)
			: this(_obj)
		{
			mObjectMgrReference = _objmgrref;
		}

		public override ObjectBase CopyMe()
		{
			return new AdvObjectItemAmmunition(this);
		}

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
		{
			base.Init(_creator, _originator, _activateflag);

			// Runs after base.Init, so template data is applied on top of whatever the base
			// initialisation set.
			ResetToTemplateData();
		}

		public override void ResetToTemplateData()
		{
			base.ResetToTemplateData();
		}

		public override bool GameTypeCheck(AdvObjectManager.GameType _gametype)
		{
			// Returns false for every game type.
			return false;
		}

		#region overrides

		public override bool Merge(AdvObject _mergeobj)
		{
			// Objects of a different type are refused before the cast below.
			if (ObjectType != _mergeobj.ObjectType)
				return false;

			AdvObjectItemAmmunition mergeobjammo = (AdvObjectItemAmmunition)_mergeobj;

			// ammo types must match 
			if (mAmmoType != mergeobjammo.mAmmoType)
				return false;

			// Only the current count is added. This object's type and reload count stay as they
			// were, and _mergeobj is not changed. Example: 12 here plus 8 in _mergeobj leaves 20
			// here.
			int newactualammo = mergeobjammo.AmmunitionActual;
			mAmmunitionCountActual += newactualammo;

			return true;
		}

		/// <returns>
		///	true = stated item must be the active item
		///	false = not necessary
		/// </returns>
		public override bool MergeCheckActive()
		{
			// Always reports true, per the return contract above.
			return true;
		}

		public override bool IsItem()
		{
			return true;
		}

		public override void CreateVisuals()
		{
			base.CreateVisuals();
		}

		protected override void DestroyVisuals(bool _onlyUpdate)
		{
			base.DestroyVisuals(_onlyUpdate);
		}

		public override void DEBUG_DumpObject(BLLog _parselog)
		{
			base.DEBUG_DumpObject(_parselog);
		}

		public override void DEBUG_AddReferences(AdvSys.AdvReferenceList _reflist)
		{
			base.DEBUG_AddReferences(_reflist);
		}

		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			AdvObjectItemAmmunitionData obj = new AdvObjectItemAmmunitionData();
			WriteDataObject(_advsyscontext, obj);

			return obj;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			// The type is checked before any field is written, so a wrong data object gets nothing
			// written by this class.
			if (_dataobj as AdvObjectItemAmmunitionData == null)
				throw new Exception("Wrong parameter type");

			AdvObjectItemAmmunitionData obj = (AdvObjectItemAmmunitionData)_dataobj;

			obj.mAmmunitionCountActual = mAmmunitionCountActual;
			obj.mAmmoType = mAmmoType;
			obj.mAmmoCountReload = mAmmoCountReload;

			// Base fields are written after this class's own three.
			base.WriteDataObject(_advsyscontext, _dataobj);
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			// The base restores first, so with a wrong data type the base part is already applied
			// when the exception is thrown.
			base.RelocateFromDataObject(_advsyscontext, _dataobj);

			if (_dataobj as AdvObjectItemAmmunitionData == null)
				throw new Exception("Wrong parameter type");

			AdvObjectItemAmmunitionData obj = (AdvObjectItemAmmunitionData)_dataobj;

			mAmmunitionCountActual = obj.mAmmunitionCountActual;
			mAmmoType = obj.mAmmoType;
			mAmmoCountReload = obj.mAmmoCountReload;
		}

		#endregion
	}

	/// <summary>
	/// Serializable snapshot of the three ammunition values; the public fields are copied directly
	/// in both directions by the item class.
	/// </summary>
	[Serializable]
	public class AdvObjectItemAmmunitionData : AdvObjectItemData
	{
		public int mAmmunitionCountActual;
		public int mAmmoType;
		public int mAmmoCountReload;

		public AdvObjectItemAmmunitionData()
		{
			mAmmunitionCountActual = 0;
			mAmmoType = 0;
			mAmmoCountReload = 0;
		}

		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			// The returned object has the constructor defaults, with all three counts at zero, not
			// the values held in this data object.
			return new AdvObjectItemAmmunition(_mObjectMgrReference);
		}
	}
}
