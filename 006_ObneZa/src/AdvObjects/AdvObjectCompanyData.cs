/*
 * Serializable form of a company; CreateOriginalObject rebuilds an empty AdvObjectCompany bound to
 * the given manager.
 */
using System;
using Phase.NET.Base;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
[Serializable]
public class AdvObjectCompanyData : AdvObjectGameData
{
	public AdvObjectCompanyData()
	{
	}

	public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
	{
		return new AdvObjectCompany(_mObjectMgrReference);
	}
}
} // ns
