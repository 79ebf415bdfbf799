using System;
using Phase.NET.Base;
using ObneZa.AdvSys;

///\file BlueprintObjectAdvObj.cs

namespace ObneZa.misc
{
	///\brief adventure object blueprint
	///\ingroup ide_blueprint_object
	[Serializable]
	public class BlueprintObjectAdvObj : BlueprintObject
	{
		///\brief default constructor
		public BlueprintObjectAdvObj()
		{
			// Drop_GenerateObject has no case for AdvObj, so these spawn through the same
			// SpawnAdvObject branch as Base.
			mBlueprintObjectType = DropManager.BlueprintObjectType.AdvObj;
		}

		///\brief create a data class from this class (for saving only)
		public BlueprintObjectAdvObjData CreateDataObject()
		{
			BlueprintObjectAdvObjData im = new BlueprintObjectAdvObjData();
			WriteDataObject(im);
			return im;
		}

		///\brief write into data class
		public void WriteDataObject(BlueprintObjectAdvObjData _dataobj)
		{
			// This class has no fields of its own; the type AdvObj reaches the data through the
			// base fields.
			base.WriteDataObject(_dataobj);
		}

		///\brief relocate from a data class
		public void RelocateFromDataObject(BlueprintObjectAdvObjData _dataobj)
		{
			base.RelocateFromDataObject(_dataobj);
		}
	}

	///\brief data class for save and retrieve with xml
	///\ingroup language
	[Serializable]
	public class BlueprintObjectAdvObjData : BlueprintObjectData
	{
		///\brief standard constructor
		public BlueprintObjectAdvObjData()
		{
			mBlueprintObjectType = DropManager.BlueprintObjectType.AdvObj;
		}

		///\brief blueprintdata from an object
		public override BlueprintObject CreateObject()
		{
			BlueprintObjectAdvObj im = new BlueprintObjectAdvObj();
			im.RelocateFromDataObject(this);
			return im;
		}
	}
}
