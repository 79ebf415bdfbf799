/*
 * AdvObjectAutomat is an AdvObjectGame whose only state of its own is a list of TradeInfo entries.
 * It is tagged with the Automat object type and the token base "AUTOMAT". Copies get their own
 * list holding the same entries, and Init empties the list. Saving and loading move the list
 * through AdvObjectAutomatData, whose CreateOriginalObject builds a fresh AdvObjectAutomat.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.comexec;

namespace ObneZa.AdvObjects
{
	public class AdvObjectAutomat : AdvObjectGame
	{
		private const string mTokenBaseString = "AUTOMAT";

		private List<TradeInfo> mItems;
		public List<TradeInfo> Items { get { return mItems; } }

		public AdvObjectAutomat(ObjectBaseManager _objmgrref)
			: base(_objmgrref)
		{
			mObjectType = AdvObjectManager.AdvObjectType.Automat;
			mItems = new List<TradeInfo>();
		}

		public AdvObjectAutomat(AdvObjectAutomat _obj)
			: base(_obj)
		{
			mObjectType = AdvObjectManager.AdvObjectType.Automat;
			// The copy gets a new list with the same entries, so adding or removing items on one
			// object does not change the other object's list.
			mItems = new List<TradeInfo>(_obj.mItems);
		}

		public override ObjectBase CopyMe()
		{
			return new AdvObjectAutomat(this);
		}

		/// <summary>
		/// Makes the same copy as the one-argument constructor, then rebinds the copy to another
		/// object manager.
		/// </summary>
		public AdvObjectAutomat(ObjectBaseManager _objmgrref, AdvObjectAutomat _obj)
			: this(_obj)
		{
			mObjectMgrReference = _objmgrref;
		}

		#region Base Class Methods
		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
		{
			base.Init(_creator, _originator, _activateflag);
			// This runs after base.Init, so every initialized automat starts with an empty item
			// list, whatever it held before.
			mItems.Clear();
		}

		public override void ResetToTemplateData()
		{
			base.ResetToTemplateData();	
		}



		public override void CreateVisuals()
		{
			base.CreateVisuals();
		}
		protected override void DestroyVisuals(bool _onlyUpdate)
		{
			base.DestroyVisuals(_onlyUpdate);
		}
		#endregion // Base Class Methods

		#region Serialize
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			AdvObjectAutomatData dataobj = new AdvObjectAutomatData();
			WriteDataObject(_advsyscontext, dataobj);
			return dataobj;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.WriteDataObject(_advsyscontext, _dataobj);
			if (!(_dataobj is AdvObjectAutomatData))
				throw new Exception("Wrong parameter type");

			AdvObjectAutomatData advobjdata = (AdvObjectAutomatData)_dataobj;
			// This passes the list reference itself, so the data object and this object share one
			// list until one of them replaces it.
			advobjdata.Items = mItems;
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			if (!(_dataobj is AdvObjectAutomatData))
				throw new Exception("Wrong parameter type");

			AdvObjectAutomatData advobjdata = (AdvObjectAutomatData)_dataobj;
			// The loaded list is taken as it is; if the data object still holds the null set by
			// its constructor, mItems becomes null.
			mItems = advobjdata.Items;
		}
		#endregion // Serialize


	}

	[Serializable()]
	public class AdvObjectAutomatData : AdvObjectGameData
	{
		public List<TradeInfo> Items;

		public AdvObjectAutomatData()
			: base()
		{
			Items = null;
		}


		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			return new AdvObjectAutomat(_mObjectMgrReference);
		}
	}
}
