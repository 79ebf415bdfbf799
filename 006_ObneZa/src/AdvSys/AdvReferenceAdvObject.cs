using System;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.AdvObjects;

namespace ObneZa.AdvSys
{
/// <summary>
/// Data class for adventure referencing a single AdvObject
/// </summary>
public class AdvReferenceAdvObject : AdvReferenceBase
{
	//
	// public
	//
	public enum AdvObjectReferenceSpecification
	{
		InContainer,	// Object u mit parent o referenziert sich, bzw. ist contained in ihr.
		Parent,			// anderer Obj o ist parent übergeordnet von u, Referenz gesetzt in child (o) auf u
		TemplateReference, // Objekt referenziert einen Template-AdvObject (mAdvObject == mAdvObjTemplate), der bei save restored wird
		ObjectLink,		// some object u is to ref via the object link mechanism, must always only be one object set as link per object
		CreatorLink,	// some object o knows o.creatorref.u (bidirectional)
		EquipWeapon,	// this ref describes which weapon is equipped
		EquipRustung
	};

	public ObjectBase AdvObject {get; set;}
	public AdvObjectReferenceSpecification RefSpec {get; set;}

	public AdvReferenceAdvObject(string _objname, ObjectBase _obj, AdvObjectReferenceSpecification _refspec) : base(_objname)
	{
		ReferenceType = AdvReferenceList.AdvReferenceType.AdvObject;
		AdvObject = _obj;
		RefSpec = _refspec;
	}

	public AdvReferenceAdvObject(AdvReferenceAdvObject _obj) : base(_obj)
	{
		this.AdvObject = _obj.AdvObject;
		this.RefSpec = _obj.RefSpec;
	}

	
	public override AdvReferenceBase CopyMe()
	{
		return new AdvReferenceAdvObject(this);
	}
}
}
