/*
 * An adventure item whose GetDynTokenBase returns "EMOTIC" and which adds no state of its own.
 * Init, visuals, debug output and data handling are all forwarded to AdvObjectItem. Saving goes
 * through CreateDataObject, which builds an AdvObjectItemEmoticData and fills it via
 * WriteDataObject. Restoring goes through RelocateFromDataObject. CopyMe uses the copy
 * constructor, and the overload that takes a manager copies the object and then rebinds the copy
 * to that manager.
 */
using System;

using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects {
public class AdvObjectItemEmotic:AdvObjectItem {
	const string mTokenBaseString = "EMOTIC";
	
	public AdvObjectItemEmotic(ObjectBaseManager _objmgrref):base(_objmgrref) {
		// The object reports ItemPlain rather than a type of its own, in this constructor and in
		// the copy constructor.
		mObjectType=AdvObjectManager.AdvObjectType.ItemPlain;
	}
	public AdvObjectItemEmotic(AdvObjectItemEmotic _obj):base(_obj) {
		mObjectType=AdvObjectManager.AdvObjectType.ItemPlain;
	}
	/// <summary>
	/// Chains to the copy constructor first, so every copied field is in place before the manager
	/// reference is replaced with _objmgrref.
	/// </summary>
	public AdvObjectItemEmotic(ObjectBaseManager _objmgrref,AdvObjectItemEmotic _obj):this(_obj) {
		mObjectMgrReference=_objmgrref;
	}

   public override ObjectBase CopyMe() {
		return(new AdvObjectItemEmotic(this));
	}
	
   public override string GetDynTokenBase() {
      return(mTokenBaseString);
	}
	
	public override void Init(AdvObject _creator,AdvObject _originator,bool _activateflag) {
		base.Init(_creator,_originator,_activateflag);
		    // Template data is reapplied only after base initialisation has finished with the
		    // creator, originator and activation flag.
		    ResetToTemplateData();
	}
	
	public override void ResetToTemplateData() {
		base.ResetToTemplateData();
	}
	
	public override Boolean IsItem() {
		return(true);	
	}

	public override void CreateVisuals() {
		base.CreateVisuals();
	}
	
	protected override void DestroyVisuals(bool _onlyUpdate) {
		base.DestroyVisuals(_onlyUpdate);
	}
	
	public override void DEBUG_DumpObject(BLLog _parselog) {
		base.DEBUG_DumpObject(_parselog);
	}
	
	public override void DEBUG_AddReferences(AdvReferenceList _reflist) {
		base.DEBUG_AddReferences(_reflist);
	}
	
	public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext) {
		AdvObjectItemEmoticData tmplocvar=new AdvObjectItemEmoticData();
		WriteDataObject(_advsyscontext,tmplocvar);
		return(tmplocvar);
	}
	
	protected override void WriteDataObject(AdvSystemContext _advsyscontext,ObjectBaseData _dataobj) {
		// The data object must be the Emotic data type; anything else throws before the base
		// writes any fields.
		if(!(_dataobj is AdvObjectItemEmoticData)) throw new Exception("Wrong parameter type");
		AdvObjectItemEmoticData dataobj=(AdvObjectItemEmoticData)_dataobj;
		base.WriteDataObject(_advsyscontext,_dataobj);
	}			
	
	public override void RelocateFromDataObject(AdvSystemContext _advsyscontext,ObjectBaseData _dataobj) {
		base.RelocateFromDataObject(_advsyscontext,_dataobj);
		if(!(_dataobj is AdvObjectItemEmoticData)) throw new Exception("Wrong parameter type");
		AdvObjectItemEmoticData dataobj=(AdvObjectItemEmoticData)_dataobj;
	}
}
}
