/*
 * Explosions deliver damage: the first time one collides with a figure or monster, it queues an
 * object-attack command on the world's command executor. The command carries the target, the
 * originating object, the creator and this explosion's KampfInfoData. The originator is kept as a
 * reference link, set either by Init or by SetExplosionValues, and a per-instance collision list
 * lets each target be attacked at most once. SkipSerialize returns true, yet the data-object path
 * still writes and restores the KampfInfoData, the visual token and the originator link through
 * AdvObjectExplosionData.
 */
using System;
using System.Collections.Generic;
using Phase.NET.Base;
using Phase.NET.GfxBase;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.libfunc;
using ObneZa.comexec;
using ObneZa.midenor;

namespace ObneZa.AdvObjects
{
	public class AdvObjectExplosion : AdvObject
	{
		private const string mTokenBaseString = "KABUMM";


		private KampfInfoData mKampfInfoData;
		protected string mVisObjToken;
		protected string mVisObj;
		/// <summary>
		/// Holds every object this explosion has already attacked; CollidesWith checks it with
		/// List.Contains before acting.
		/// </summary>
		protected List<AdvObject> mCollisionList;
		public AdvObjectLink mOriginatorObjectRef;


		public KampfInfoData KampfInfoData { get { return mKampfInfoData; } set { mKampfInfoData = value; } }
		public string VisualObjectToken { set { mVisObjToken = value; } get { return mVisObjToken; } }



		public AdvObjectExplosion(ObjectBaseManager _objmgrref)
			: base(_objmgrref)
		{
			mObjectType = AdvObjectManager.AdvObjectType.Explosion;
			mVisObjToken = "not-set";

			mVisObj = null;
			mKampfInfoData = new KampfInfoData();

			mCollisionList = new List<AdvObject>();

			mOriginatorObjectRef = new AdvObjectLink();

		}

		public AdvObjectExplosion(AdvObjectExplosion _obj)
			: base(_obj)
		{
			mObjectType = AdvObjectManager.AdvObjectType.Explosion;
			mOriginatorObjectRef = new AdvObjectLink(_obj.mOriginatorObjectRef);

			mVisObjToken = _obj.mVisObjToken;
			mKampfInfoData = new KampfInfoData(_obj.mKampfInfoData);

			mOriginatorObjectRef = new AdvObjectLink(_obj.mOriginatorObjectRef);

			mVisObj = null;
			// A copy starts with an empty collision list and no visual object, so it can attack
			// targets the source has already hit.
			mCollisionList = new List<AdvObject>();
		}

		public AdvObjectExplosion(ObjectBaseManager _objmgrref, AdvObjectExplosion _obj)
			: this(_obj)
		{
			mObjectMgrReference = _objmgrref;
		}

		public override ObjectBase CopyMe()
		{
			return new AdvObjectExplosion(this);
		}


		#region Base Class Methods
		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		public override bool SkipSerialize()
		{
			return true;
		}

		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
		{
			base.Init(_creator, _originator, _activateflag);
			// ResetToTemplateData runs before the originator link is set; a null originator leaves
			// whatever link the object already had.
			ResetToTemplateData();

			if (null != _originator)
			{
				mOriginatorObjectRef.SetLink(_originator, AdvObjectLink.LinkType.Reference);
			}
		}

		public override void ResetToTemplateData()
		{
			base.ResetToTemplateData();
		}

		public void SetExplosionValues(AdvObject _originator)
		{
			// The calling objects create an explosion to deliver damage to objects.
			// In order to do the damage, they must provide the explosion object with
			// these values

			if (null == _originator)
			{
				// A null originator is only logged, and the existing link stays unchanged.
				BLLog.Warning("AdvObjectExplosion.SetExplosionValues: Empty link. (>>" + Token + "<<)");
				return;
			}

			mOriginatorObjectRef.SetLink(_originator, AdvObjectLink.LinkType.Reference);
		}

		public void CollisionMemory_AddCollision(AdvObject _obj)
		{
			mCollisionList.Add(_obj);
		}
		public bool CollisionMemory_CheckExists(AdvObject _obj)
		{
			if (mCollisionList.Contains(_obj))
				return true;

			return false;
		}

		public override void CollidesWith(AdvObject _obj)
		{
			if (null == _obj)
			{
				return;
			}
			if (true == CollisionMemory_CheckExists(_obj))
			{
				// avoid multiple collisions, only one per object and explosion
				return;
			}

			// Only figures and monsters are attacked. Any other object type is ignored and not
			// remembered, so further collisions with it also do nothing.
			switch (_obj.ObjectType)
			{
				case AdvObjectManager.AdvObjectType.Figur:
				case AdvObjectManager.AdvObjectType.Monster:
					{
						// The object is recorded before the command is queued, so any later
						// collision with it returns early at the check above.
						CollisionMemory_AddCollision(_obj);
						// The arguments are, in order: the hit object, the originator from the
						// reference link, the creator link's object and this explosion's
						// KampfInfoData. The command is only queued here, not run.
						AdvSysComExecObjectObjectattack ce = new AdvSysComExecObjectObjectattack(_obj, mOriginatorObjectRef.LinkedObject, mCreatorObjectLink.LinkedObject, mKampfInfoData);
						mObjectMgrReference.AdvWorldRef.ComExec.QueueAddObject(ce);
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Creates no graphics and does not call the base version; it only sets mVisualsCreated. A
		/// second call logs a warning and does nothing.
		/// </summary>
		public override void CreateVisuals()
		{
			if (mVisualsCreated)
			{
				BLLog.Warning("AdvObjectExplosion.CreateVisuals: already initialized. (>>" + Token + "<<)");
				return;
			}

			mVisualsCreated = true;
		}
		protected override void DestroyVisuals(bool _onlyUpdate)
		{
			base.DestroyVisuals(_onlyUpdate);
			mVisualsCreated = false;
		}
		#endregion // Base Class Methods

		#region Serialize
		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			AdvObjectExplosionData dataobj = new AdvObjectExplosionData();
			WriteDataObject(_advsyscontext, dataobj);
			return dataobj;
		}

		protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			if (!(_dataobj is AdvObjectExplosionData))
				throw new Exception("Wrong parameter type");

			AdvObjectExplosionData advobjdata = (AdvObjectExplosionData)_dataobj;

			// The data object gets a new KampfInfoData built from the current one rather than this
			// object's instance; the explosion's own fields are written before
			// base.WriteDataObject is called.
			advobjdata.mKampfInfoData = new KampfInfoData(mKampfInfoData);
			advobjdata.mVisObjToken = mVisObjToken;
			advobjdata.OriginatorObjectRef = mOriginatorObjectRef.CreateDataObject();
			base.WriteDataObject(_advsyscontext, _dataobj);
		}

		public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.RelocateFromDataObject(_advsyscontext, _dataobj);

			if (!(_dataobj is AdvObjectExplosionData))
				throw new Exception("Wrong parameter type");

			AdvObjectExplosionData advobjdata = (AdvObjectExplosionData)_dataobj;

			mKampfInfoData = new KampfInfoData(advobjdata.mKampfInfoData);
			mVisObjToken = advobjdata.mVisObjToken;
			// A fresh link replaces the old one and is resolved through the context's AdvObjMgr.
			mOriginatorObjectRef = new AdvObjectLink();
			mOriginatorObjectRef.RelocateFromDataObject(_advsyscontext.AdvObjMgr, advobjdata.OriginatorObjectRef);
		}
		#endregion // Serialize
	}

	[Serializable()]
	public class AdvObjectExplosionData : AdvObjectData
	{
		public KampfInfoData mKampfInfoData;
		public string mVisObjToken;
		public AdvObjectLinkData OriginatorObjectRef;

		public AdvObjectExplosionData()
			: base()
		{
			// These defaults match a newly constructed explosion: fresh KampfInfoData, the visual
			// token "not-set" and empty link data.
			mKampfInfoData = new KampfInfoData();
			mVisObjToken = "not-set";
			OriginatorObjectRef = new AdvObjectLinkData();
		}

		public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
		{
			return new AdvObjectExplosion(_mObjectMgrReference);
		}
	}
}
