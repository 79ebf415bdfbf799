/*
 * Serializable saved state for AdvObjectItemEmotic. It carries only the base item data, and
 * CreateOriginalObject rebuilds a new AdvObjectItemEmotic bound to the given manager.
 */
using System;

using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

using ObneZa.AdvSys;

namespace ObneZa.AdvObjects {
// -----------------------------------------------------------------------------------------------
[Serializable]
public class AdvObjectItemEmoticData:AdvObjectItemData {

	public AdvObjectItemEmoticData():base() {}
	
	public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference) {
		return(new AdvObjectItemEmotic(_mObjectMgrReference));
	}
}
}
