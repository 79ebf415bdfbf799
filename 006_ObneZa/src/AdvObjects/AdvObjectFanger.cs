using System;
using Phase.NET.Base;
using ObneZa.AdvSys;

namespace ObneZa.AdvObjects
{
	/// <summary>
	/// A checkpoint: the figur that triggers it is saved and respawns at its warp point after death.
	/// Only the last triggered Fanger of a figur is active.
	/// </summary>
	public class AdvObjectFanger : AdvObjectGame
	{
		private const string mTokenBaseString = "FANGER";

		private bool mFangerActive;
		private string mFigurSpawnWarppoint;

		/// <summary>
		/// true while this is the checkpoint the figur respawns at
		/// </summary>
		public bool FangerActive { get { return mFangerActive; } }
		/// <summary>
		/// token of the warp point the figur respawns at
		/// </summary>
		public string FigurSpawnWarppoint { get { return mFigurSpawnWarppoint; } set { mFigurSpawnWarppoint = value; } }

		public AdvObjectFanger(ObjectBaseManager _objmgrref)
			: base(_objmgrref)
		{
			mObjectType = AdvObjectManager.AdvObjectType.Fanger;
			mFangerActive = false;
			mFigurSpawnWarppoint = "not-set";
		}

		public AdvObjectFanger(AdvObjectFanger _obj)
			: base(_obj)
		{
			mObjectType = AdvObjectManager.AdvObjectType.Fanger;
			mFangerActive = _obj.mFangerActive;
			mFigurSpawnWarppoint = _obj.mFigurSpawnWarppoint;
		}

		public AdvObjectFanger(ObjectBaseManager _objmgrref, AdvObjectFanger _obj)
			: this(_obj)
		{
			mObjectMgrReference = _objmgrref;
		}

		public override ObjectBase CopyMe()
		{
			return new AdvObjectFanger(this);
		}

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		/// <summary>
		/// makes this checkpoint the active one or not
		/// </summary>
		public void SwitchFanger(bool _active)
		{
			mFangerActive = _active;
		}

		#region Serialize
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			AdvObjectFangerData dataobj = new AdvObjectFangerData();
			WriteDataObject(_advsyscontext, dataobj);
			return dataobj;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.WriteDataObject(_advsyscontext, _dataobj);
			if (!(_dataobj is AdvObjectFangerData))
				throw new Exception("Wrong parameter type");

			AdvObjectFangerData advobjdata = (AdvObjectFangerData)_dataobj;
			advobjdata.mFangerActive = mFangerActive;
			advobjdata.mFigurSpawnWarppoint = mFigurSpawnWarppoint;
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.RelocateFromDataObject(_advsyscontext, _dataobj);
			if (!(_dataobj is AdvObjectFangerData))
				throw new Exception("Wrong parameter type");

			AdvObjectFangerData advobjdata = (AdvObjectFangerData)_dataobj;
			mFangerActive = advobjdata.mFangerActive;
			mFigurSpawnWarppoint = advobjdata.mFigurSpawnWarppoint;
		}
		#endregion // Serialize
	}
}
