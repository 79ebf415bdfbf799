/*
 * Company object that keeps the game-object behaviour of its base and differs only in its type
 * tag, its dynamic token base and the data object it produces. It is built either for a manager,
 * as a copy of another company, or as a copy moved to a different manager. CreateDataObject fills
 * a new AdvObjectCompanyData through the base's WriteDataObject.
 */
using System;
using Phase.NET.Base;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
	/// <summary>
	/// The adventure company of a player: a container object the player's items can be handed to
	/// </summary>
	public class AdvObjectCompany : AdvObjectGame
	{
		private const string mTokenBaseString = "COMPANY";

		public AdvObjectCompany(ObjectBaseManager _objmgrref)
			: base(_objmgrref)
		{
			mObjectType = AdvObjectManager.AdvObjectType.Company;
		}

		public AdvObjectCompany(AdvObjectCompany _obj)
			: base(_obj)
		{
			// Set after the base copy so the copy is tagged Company whatever the base copied.
			mObjectType = AdvObjectManager.AdvObjectType.Company;
		}

		public AdvObjectCompany(ObjectBaseManager _objmgrref, AdvObjectCompany _obj)
			: this(_obj)
		{
			// Runs after the copy constructor and replaces the manager reference that came with
			// the copied object.
			mObjectMgrReference = _objmgrref;
		}

		public override ObjectBase CopyMe()
		{
			return new AdvObjectCompany(this);
		}

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			AdvObjectCompanyData dataobj = new AdvObjectCompanyData();
			// The base writes the shared fields; the concrete data type decides what
			// CreateOriginalObject rebuilds later.
			WriteDataObject(_advsyscontext, dataobj);
			return dataobj;
		}
	}
}
