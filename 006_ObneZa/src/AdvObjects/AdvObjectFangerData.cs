/*
 * Holds a checkpoint's active flag and respawn warp point for saving;
 * AdvObjectFanger.WriteDataObject fills both and RelocateFromDataObject copies them back.
 */
using System;
using Phase.NET.Base;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
[Serializable]
public class AdvObjectFangerData : AdvObjectGameData
{
	public bool mFangerActive;
	public string mFigurSpawnWarppoint;

	public AdvObjectFangerData()
	{
		mFangerActive = false;
		mFigurSpawnWarppoint = "not-set";
	}

	/// <summary>
	/// Returns a fresh, inactive Fanger; its saved state arrives only through
	/// RelocateFromDataObject.
	/// </summary>
	public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
	{
		return new AdvObjectFanger(_mObjectMgrReference);
	}
}
} // ns
