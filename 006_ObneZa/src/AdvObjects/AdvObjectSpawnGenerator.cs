/*
 * Spawner object that, on each due process tick, places objects from a drop list at a chosen spot.
 * How many it places is governed by one of four generation modes. Process runs the base update,
 * waits for the process timer interval, skips while disabled, and then calls Spawn. Spawn
 * dispatches on mGenerationMode to a Generator_ method, and each of these ends in
 * Generator_SpawnObject. That method gets a TokenPosition from Generator_PlaceSpawn, which uses
 * either the generator itself or one of three spawnpoint tokens plus an optional random offset. It
 * hands the position to the drop manager and raises both counters, while MessageFromObject lowers
 * the living count on Destroy or InsideContainer messages. AdvObjectSpawnGeneratorData carries the
 * whole state for save and restore.
 */
using System;
using ObneZa.AdvType;
using ObneZa.AdvSys;
using ObneZa.FxSystem;
using ObneZa.Visual;
using ObneZa.libfunc;
using Phase.NET.Modules;
using Phase.NET.Base;

namespace ObneZa.AdvObjects
{
	public class AdvObjectSpawnGenerator : AdvObjectGame
	{
		/// <summary>
		/// Noop and any unlisted value make Spawn do nothing. AnyProcessSpawn places
		/// mCreateObjectsPerProcessCount objects every due tick with no limit. SpawnCounter caps
		/// the living count, CountObjects caps the total and then disables the generator, and
		/// OnlyOnce places one object and switches to Noop.
		/// </summary>
		public enum GenerationMode { Noop, AnyProcessSpawn, SpawnCounter, OnlyOnce, CountObjects };
		/// <summary>
		/// Chooses the token Generator_PlaceSpawn positions from: the generator's own Token, slot
		/// 0, a random slot, or the slots in turn.
		/// </summary>
		public enum PlacementMode { FirstSpot, RoundRobin, Random, GeneratorPosition }
		private const string	mTokenBaseString = "SPAWNGEN";

		/// <summary>
		/// Fixed number of spawnpoint slots; the constructors, the data class and the Random and
		/// RoundRobin placements all size or index by this value.
		/// </summary>
		public const int		mSpawnpointListMax = 3; 

		private string mDropListToken;
		public string DropListToken { get { return mDropListToken; } set { mDropListToken = value; } }

		private AdvMonsterSpawnOverride mMonsterSpawnOverride;
		public AdvMonsterSpawnOverride MonsterSpawnOverride { get { return mMonsterSpawnOverride; } set { mMonsterSpawnOverride = value; } }

		/// <summary>
		/// An unset slot keeps "not-set", and placing at it succeeds only if the object manager has
		/// that token registered.
		/// </summary>
		protected string[]	mSpawnpointList;
		/// <summary>
		/// Next slot index for RoundRobin, kept within 0..mSpawnpointListMax-1 by the wrap in
		/// Generator_PlaceSpawn.
		/// </summary>
		protected int mSpawnpointLastUsed;
		
		/// <summary>
		/// Total successful placements since creation or the last restart; messages never lower it,
		/// so CountObjects uses it as a lifetime cap.
		/// </summary>
		protected int mCreatedObjectsCount;
		/// <summary>
		/// Successful placements minus Destroy/InsideContainer messages received; SpawnCounter
		/// compares it with mCreatedObjectsAliveMax.
		/// </summary>
		protected int mCreatedObjectsLivingCount;
		/// <summary>
		/// Limit shared by SpawnCounter (living count) and CountObjects (total count); at 0 neither
		/// mode places anything.
		/// </summary>
		protected int mCreatedObjectsAliveMax;
		/// <summary>
		/// Placements per due tick; in the capped modes it is the number of limit checks per tick,
		/// each allowing at most one placement.
		/// </summary>
		protected int mCreateObjectsPerProcessCount;
		protected bool mCreateObjectAfterLastDeleted;

		public int CreatedObjectsAliveMax { get { return mCreatedObjectsAliveMax; } set { mCreatedObjectsAliveMax = value; } }
		public int CreateObjectsPerProcessCount { get { return mCreateObjectsPerProcessCount; } set { mCreateObjectsPerProcessCount = value; } }

		private GenerationMode mGenerationMode;
		public GenerationMode GenerationModeValue { get { return mGenerationMode; } set { mGenerationMode = value; } }

		private PlacementMode mPlacementMode;
		/// <summary>
		/// No setter, so the mode changes only through the copy constructor or
		/// RelocateFromDataObject.
		/// </summary>
		public PlacementMode PlacementModeValue { get { return mPlacementMode; } }
		
		/// <summary>
		/// Per-axis bound for the random offset; an axis at 0 or below gets no offset.
		/// </summary>
		private Position3D<float> mPlacementVarianceMax;
		public Position3D<float> PlacementVarianceMax { get { return mPlacementVarianceMax; } set { mPlacementVarianceMax = value; } }

		protected string mLivingObjectWaypointList;
		public string LivingObjectWaypointList { get { return mLivingObjectWaypointList; } set { mLivingObjectWaypointList = value; } }

		public AdvObjectSpawnGenerator(ObjectBaseManager _objmgrref) : base( _objmgrref )
		{
			mObjectType = AdvObjectManager.AdvObjectType.SpawnGenerator;
			mDropListToken = "not-set";
			
			mCreatedObjectsCount = 0;

            mGenerationMode = GenerationMode.Noop;
			mPlacementMode = PlacementMode.GeneratorPosition;
			mSpawnpointLastUsed = 0;
			mPlacementVarianceMax = new Position3D<float>();

			mLivingObjectWaypointList = "not-set";

			mCreatedObjectsLivingCount = 0;
			mCreatedObjectsAliveMax = 0;
			mCreateObjectsPerProcessCount = 0;
			
			mMonsterSpawnOverride = new AdvMonsterSpawnOverride();
			mCreateObjectAfterLastDeleted = false;

			mSpawnpointList = new string[mSpawnpointListMax];

		
			for (int index = 0; index < mSpawnpointListMax; ++index)
			{
				mSpawnpointList[index] = "not-set";
			}

		}

		/// <summary>
		/// Clones a generator including its counters and RoundRobin position. The spawnpoint array
		/// is newly allocated and filled slot by slot, so the copy never shares it with the source,
		/// and variance and override are new instances too.
		/// </summary>
		public AdvObjectSpawnGenerator(AdvObjectSpawnGenerator _obj) : base( _obj )
		{
			mObjectType = AdvObjectManager.AdvObjectType.SpawnGenerator;
			mDropListToken = _obj.mDropListToken;
			
			mCreatedObjectsCount = _obj.mCreatedObjectsCount;

			mGenerationMode = _obj.mGenerationMode;
			mPlacementMode = _obj.mPlacementMode;
			mSpawnpointLastUsed = _obj.mSpawnpointLastUsed;
			mPlacementVarianceMax = new Position3D<float>(_obj.mPlacementVarianceMax);
			mCreatedObjectsLivingCount = _obj.mCreatedObjectsLivingCount;
			mCreatedObjectsAliveMax = _obj.mCreatedObjectsAliveMax;
			mCreateObjectsPerProcessCount = _obj.mCreateObjectsPerProcessCount;
			
			mMonsterSpawnOverride = new AdvMonsterSpawnOverride(_obj.MonsterSpawnOverride);
			mCreateObjectAfterLastDeleted = _obj.mCreateObjectAfterLastDeleted;
			mLivingObjectWaypointList = _obj.mLivingObjectWaypointList;
			
			mSpawnpointList = new string[mSpawnpointListMax];

			for (int index = 0; index < mSpawnpointListMax; ++index)
			{
				mSpawnpointList[index] = _obj.mSpawnpointList[index];
			}

		}

		/// <summary>
		/// Copies _obj, then binds the copy to _objmgrref instead of the source's manager.
		/// </summary>
		public AdvObjectSpawnGenerator( ObjectBaseManager _objmgrref, AdvObjectSpawnGenerator _obj) : this ( _obj )
		{
			mObjectMgrReference = _objmgrref;
		}

		public override ObjectBase CopyMe()
		{
			return new AdvObjectSpawnGenerator(this);
		}

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}
		public override void Init(AdvObject _creator, AdvObject _originator, bool _activateflag)
		{
			base.Init (_creator, _originator, _activateflag);
		}
        public override void ResetToTemplateData()
        {
            base.ResetToTemplateData();
        }
		
		/// <summary>
		/// Order matters: the base runs on every call, but spawning happens only when the interval
		/// check returns non-zero and CheckDisabled is false.
		/// </summary>
		public override void Process(int _actualtimer, double _frameTime)
		{
			base.Process(_actualtimer, _frameTime);

			
            if (mProcessTimerInterval.CheckProcessTimerIntervalAndReset(_actualtimer) == 0)
            {    
                return;
            }

			

			if ( CheckDisabled() )
			{
                return;
				
			}

			Spawn();

		}

		
		/// <summary>
		/// Being public, a direct call skips the timer and disabled checks that Process applies.
		/// </summary>
		public void Spawn()
		{
			switch (mGenerationMode)
			{
                case GenerationMode.AnyProcessSpawn:
					Generator_AnyProcessSpawn();
					break;
				case GenerationMode.SpawnCounter:
					Generator_SpawnCounter();
					break;
				case GenerationMode.OnlyOnce:
					Generator_SpawnOnlyOnce();
					break;
				case GenerationMode.CountObjects:
					Generator_SpawnCountObjects();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Any InsideContainer or Destroy message lowers the living count by one whatever the
		/// sender, making room for SpawnCounter; mCreatedObjectsCount is left as is.
		/// </summary>
		public override void MessageFromObject( AdvObject _senderobj, AdvObject.ObjectMessageType _msgtype )
		{
			switch ( _msgtype )
			{
			case ObjectMessageType.InsideContainer:
			case ObjectMessageType.Destroy:
				mCreatedObjectsLivingCount--;
				break;
			default:
				return;
			}
		}

		protected void Generator_AnyProcessSpawn()
		{
			Generator_SpawnObject( mCreateObjectsPerProcessCount ); 
		}
		/// <summary>
		/// The limit is checked before each attempt against the count left by the previous one.
		/// Example: with 3 per process, a max of 5 and 4 living, the first attempt brings living to
		/// 5 and the other two are skipped.
		/// </summary>
		protected void Generator_SpawnCounter()
		{
			for( int index = 0; index < mCreateObjectsPerProcessCount; ++index )
			{
				if ( mCreatedObjectsLivingCount < mCreatedObjectsAliveMax )
				{
					Generator_SpawnObject( 1 );
				}
			}

		}

		/// <summary>
		/// Example: with 3 per process, a max of 5 and 4 created, one placement brings the total to
		/// 5, the rest are skipped and the generator is disabled for good. With a max of 0 it
		/// disables on its first tick without placing anything. A failed placement leaves the total
		/// unchanged, so the check after the loop does not fire.
		/// </summary>
		protected void Generator_SpawnCountObjects()
		{
			for( int index = 0; index < mCreateObjectsPerProcessCount; ++index )
			{
				if ( mCreatedObjectsCount < mCreatedObjectsAliveMax )
				{
					Generator_SpawnObject( 1 );
				}
			}

			if ( mCreatedObjectsCount >= mCreatedObjectsAliveMax )
			{
				ObjectDisablePermanent();
				return;
			}
		}

		/// <summary>
		/// The mode drops to Noop even when the placement returned null, so nothing more is placed
		/// until Generator_RestartGenerator sets a mode again.
		/// </summary>
		private void Generator_SpawnOnlyOnce()
		{
			Generator_SpawnObject( 1 );
			mGenerationMode = GenerationMode.Noop;
			DeActivate();
		}

		/// <summary>
		/// Each iteration places independently, so Random and RoundRobin may pick a different spot
		/// per object. A null position skips both the drop and the counters, and the counters rise
		/// by one per call to Drop_GenerateListObjects.
		/// </summary>
		public void Generator_SpawnObject( int _objectcount )
		{
			for( int index = 0; index < _objectcount; ++index )
			{
				TokenPosition workpos = Generator_PlaceSpawn();
				if ( workpos != null )
				{ 
					mObjectMgrReference.AdvWorldRef.DropManager.Drop_GenerateListObjects( mDropListToken, this, workpos, false);
					mCreatedObjectsLivingCount++;
					mCreatedObjectsCount++;
				}
			}
		}

		/// <summary>
		/// Enables the object, sets the new mode and zeroes both counters, so the SpawnCounter and
		/// CountObjects limits start afresh.
		/// </summary>
		public void Generator_RestartGenerator(GenerationMode _mode)
		{
			ObjectEnable();
			mGenerationMode = _mode;
			mCreatedObjectsLivingCount = 0;
			mCreatedObjectsCount = 0;
		}

		/// <summary>
		/// Returns the spot object's room position plus optional per-axis offsets, carrying its
		/// PositionToken, or null when the chosen token is not registered.
		/// </summary>
		protected TokenPosition Generator_PlaceSpawn()
		{
			TokenPosition workpos = new TokenPosition();
			AdvObject workobject;
			string workstoken = "empty";
			float workxvar = 0;
			float workyvar = 0;
			float workzvar = 0;
			switch (mPlacementMode)
			{
                case PlacementMode.GeneratorPosition:
					workstoken = Token;
					break;
				case PlacementMode.FirstSpot:
					workstoken = mSpawnpointList[0];
					break;
				case PlacementMode.Random:
					int index = Baselib.Zufall.Next(0, mSpawnpointListMax);
					workstoken = mSpawnpointList[index];
					break;
				case PlacementMode.RoundRobin:
					// The slot is used up before the registration check, so an unregistered slot
					// still advances the rotation. Example: with index 2 of 3, slot 2 is tried and
					// the index wraps to 0.
					workstoken = mSpawnpointList[mSpawnpointLastUsed];
					mSpawnpointLastUsed++;
					if ( mSpawnpointLastUsed >= mSpawnpointListMax )
					{
						mSpawnpointLastUsed = 0;
					}
					break;
				default:
					break;
			}

			// An unregistered token, such as an unset slot, logs a warning and returns null, which
			// Generator_SpawnObject treats as no placement.
			if ( mObjectMgrReference.CheckTokenRegistered( workstoken ) == false )
			{
				BLLog.Warning( "Generator_PlaceSpawn: Spawnpoint not set/found ! Generator: <" + Token + "> Spawntoken: <" + workstoken + ">" );
				return null;
			}

            workobject = (AdvObject)mObjectMgrReference.GetObject( workstoken );

			// Each axis calls Variance only when its bound is positive; otherwise that offset
			// stays 0.
			if ( mPlacementVarianceMax.X > 0 )
			{
				workxvar = AdvSystem.AdvSysMgr.Sammelsurium.Variance(mPlacementVarianceMax.X);
			}
			if ( mPlacementVarianceMax.Y > 0 )
			{
				workyvar = AdvSystem.AdvSysMgr.Sammelsurium.Variance(mPlacementVarianceMax.Y);
			}
			if ( mPlacementVarianceMax.Z > 0 )
			{
				workzvar =  AdvSystem.AdvSysMgr.Sammelsurium.Variance(mPlacementVarianceMax.Z);
			}
			workpos.SetPosition(workobject.PositionToken, workobject.RoomPos.XPos + workxvar, workobject.RoomPos.YPos + workyvar,  workobject.RoomPos.ZPos + workzvar  );
			return workpos;
		}

		public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
		{
			AdvObjectSpawnGeneratorData data = new AdvObjectSpawnGeneratorData();
		
			WriteDataObject( _advsyscontext, data );

			return data;
		}

		/// <summary>
		/// Subclass fields are written before base.WriteDataObject. The data object's
		/// mSpawnpointList must already have mSpawnpointListMax slots, which its constructor
		/// provides.
		/// </summary>
		override protected void WriteDataObject( AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			if (!(_dataobj is AdvObjectSpawnGeneratorData))	{	throw new Exception("Wrong parameter type");	}

				AdvObjectSpawnGeneratorData workdataobj = (AdvObjectSpawnGeneratorData)_dataobj;

				workdataobj.mDropListToken = mDropListToken;
                workdataobj.mSpawnpointLastUsed = mSpawnpointLastUsed;
                workdataobj.mCreatedObjectsCount = mCreatedObjectsCount;
				workdataobj.mCreatedObjectsLivingCount = mCreatedObjectsLivingCount;
				workdataobj.mCreatedObjectsAliveMax = mCreatedObjectsAliveMax;
				workdataobj.mCreateObjectsPerProcessCount = mCreateObjectsPerProcessCount;
				workdataobj.mCreateObjectAfterLastDeleted = mCreateObjectAfterLastDeleted;
                workdataobj.mGenerationMode = mGenerationMode;
				workdataobj.mPlacementMode = mPlacementMode;
				workdataobj.mPlacementVarianceMax = new Position3D<float>(mPlacementVarianceMax);
				workdataobj.mLivingObjectWaypointList = mLivingObjectWaypointList;

				workdataobj.mMonsterSpawnOverride = new AdvMonsterSpawnOverride(this.MonsterSpawnOverride);

				for (int index = 0; index < mSpawnpointListMax; ++index)
				{
					workdataobj.mSpawnpointList[index] = mSpawnpointList[index];
				}
			base.WriteDataObject (_advsyscontext, _dataobj);
		}

		/// <summary>
		/// Base state is restored first, then the type is checked; the spawnpoint slots are copied
		/// into the existing array rather than replacing it.
		/// </summary>
		override public void RelocateFromDataObject( AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
		{
			base.RelocateFromDataObject( _advsyscontext, _dataobj );
			
            if (!(_dataobj is AdvObjectSpawnGeneratorData)) { throw new Exception("Wrong parameter type"); }

            AdvObjectSpawnGeneratorData workdataobj = (AdvObjectSpawnGeneratorData)_dataobj;

            mDropListToken = workdataobj.mDropListToken;
            mSpawnpointLastUsed = workdataobj.mSpawnpointLastUsed;
            mCreatedObjectsCount = workdataobj.mCreatedObjectsCount;
			mCreatedObjectsLivingCount = workdataobj.mCreatedObjectsLivingCount;
			mCreatedObjectsAliveMax = workdataobj.mCreatedObjectsAliveMax;
			mCreateObjectsPerProcessCount = workdataobj.mCreateObjectsPerProcessCount;
			mCreateObjectAfterLastDeleted = workdataobj.mCreateObjectAfterLastDeleted;
            mGenerationMode = workdataobj.mGenerationMode;
			mPlacementMode = workdataobj.mPlacementMode;
			mPlacementVarianceMax = new Position3D<float>(workdataobj.mPlacementVarianceMax);
			mLivingObjectWaypointList = workdataobj.mLivingObjectWaypointList;

			MonsterSpawnOverride = new AdvMonsterSpawnOverride(workdataobj.mMonsterSpawnOverride);

			for (int index = 0; index < mSpawnpointListMax; ++index)
			{
				mSpawnpointList[index] = workdataobj.mSpawnpointList[index];
			}
		}

	}


	/// <summary>
	/// Serializable snapshot of a generator's whole state. CreateOriginalObject builds a blank
	/// generator, which RelocateFromDataObject then fills.
	/// </summary>
	[Serializable]
	public class AdvObjectSpawnGeneratorData : AdvObjectGameData
	{
        public string mDropListToken;
		public string[] mSpawnpointList;
		public int mSpawnpointLastUsed;

		public int mCreatedObjectsCount;
		public int mCreatedObjectsLivingCount;
		public int mCreatedObjectsAliveMax;
		public int mCreateObjectsPerProcessCount;
		public bool mCreateObjectAfterLastDeleted;

		public AdvMonsterSpawnOverride mMonsterSpawnOverride;
		
		public AdvObjectSpawnGenerator.GenerationMode mGenerationMode;
		public AdvObjectSpawnGenerator.PlacementMode mPlacementMode;
		
		public Position3D<float> mPlacementVarianceMax;
		
		public string mLivingObjectWaypointList;
		public AdvObjectSpawnGeneratorData()
		{
            mDropListToken = "not-set";
            // Sized to the generator's slot count so the copy loops in WriteDataObject and
            // RelocateFromDataObject stay in range; entries stay null until written.
            mSpawnpointList = new string[AdvObjectSpawnGenerator.mSpawnpointListMax];
			mSpawnpointLastUsed = 0;

			mCreatedObjectsCount = 0;
			mCreatedObjectsLivingCount = 0;
			mCreatedObjectsAliveMax = 0;
			mCreateObjectsPerProcessCount = 0;
			mCreateObjectAfterLastDeleted = false;
			
			mGenerationMode = AdvObjectSpawnGenerator.GenerationMode.Noop; 
			mPlacementMode = AdvObjectSpawnGenerator.PlacementMode.GeneratorPosition;
			
			mPlacementVarianceMax = new Position3D<float>();
			mLivingObjectWaypointList = "not-set";

			mMonsterSpawnOverride = new AdvMonsterSpawnOverride();
		}
		override public ObjectBase CreateOriginalObject( ObjectBaseManager _mObjectMgrReference )
		{
			return new AdvObjectSpawnGenerator( _mObjectMgrReference );
		}
	}
}
