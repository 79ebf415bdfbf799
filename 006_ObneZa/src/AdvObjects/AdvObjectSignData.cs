/*
 * Serializable save record for a sign's text and big-sign token; it creates a fresh AdvObjectSign
 * when loading.
 */
using System;
using Phase.NET.Base;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
[Serializable]
public class AdvObjectSignData : AdvObjectGameData
{
	//
	// public
	//
	public string mSignText;
	public string mVisBigSignObjToken;

	public AdvObjectSignData()
	{
		mSignText = "not-set";
		mVisBigSignObjToken = "not-set";
	}

	public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
	{
		return new AdvObjectSign(_mObjectMgrReference);
	}
}
} // ns
