/*
 * Serializable state for the switch visual: the on and off tokens on top of the base visual data.
 * Both constructors fix the type to VisualSimpleGfxSwitch. CreateOriginalObject asks the
 * TypeObjectManager for a new switch visual instead of constructing one itself.
 */
using System;

using Phase.NET.Base;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.AdvObjects;

namespace ObneZa.Visual {
// -----------------------------------------------------------------------------------------------
[Serializable]
public class VisualTypeObjectSimpleGfxSwitchData:VisualTypeObjectData {

	public String mSwitchTokenOn;
	public String mSwitchTokenOff;

	public VisualTypeObjectSimpleGfxSwitchData():base() {
		mObjectType=TypeObjectType.VisualSimpleGfxSwitch;
		mSwitchTokenOn="not-set";
		mSwitchTokenOff="not-set";
	}

	/// <summary>
	/// The first four arguments go unchanged to VisualTypeObjectData; _tokenon and _tokenoff are
	/// stored as given.
	/// </summary>
	public VisualTypeObjectSimpleGfxSwitchData(String _token,Boolean _active,Int32 _timeinterval,String _gfxtoken,String _tokenon,String _tokenoff):
	 base(_token,_active,_timeinterval,_gfxtoken) {
		mObjectType=TypeObjectType.VisualSimpleGfxSwitch;
		mSwitchTokenOn=_tokenon;
		mSwitchTokenOff=_tokenoff;
	}
	
   public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference) {
		// The manager must be a TypeObjectManager; otherwise the 'as' cast yields null and the
		// next call throws.
		TypeObjectManager objmgrref=(_mObjectMgrReference as TypeObjectManager);
		return(objmgrref.CreateNewVisualTypeObject(TypeObjectType.VisualSimpleGfxSwitch));
	}
}
}
