using System;
using System.Collections.Generic;
using Phase.NET;
using Phase.NET.Base;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
	public class AdvObjectModLock : AdvObjectModifier
	{
		/// <summary>
		/// Token base returned by GetDynTokenBase; the object manager builds generated tokens from
		/// it.
		/// </summary>
		private const string mTokenBaseString = "MOD_LOCK";
		public GameLock mLockObject;
		private string mLockVisualTypeToken;
		public string LockVisualTypeToken
		{
			get { return mLockVisualTypeToken; }
			set { mLockVisualTypeToken = value; }
		}
		
		public AdvObjectModLock( AdvSys.ObjectBaseManager _objmgrref )
			: base( _objmgrref )
		{
			// ObjectBase Identification
			mObjectType = AdvSys.AdvObjectManager.AdvObjectType.ModLock;

			// init default values
			mLockObject = new GameLock( -1, -1, GameLockKey.KeyFormat.SimpleValueFit );
			// Until InitModLock supplies a lock from the key manager, the placeholder lock with
			// values -1/-1 starts as a locked IsLock.
			mLockObject.LockTypeValue = GameLockKey.LockType.IsLock;
			mLockObject.mLockState = GameLock.LockState.Locked;
			mLockVisualTypeToken = "not-set";
		}

		public AdvObjectModLock( AdvObjectModLock _obj )
			: base( _obj )
		{
			// ObjectBase Identification
			mObjectType = AdvSys.AdvObjectManager.AdvObjectType.ModLock;

			// init with _obj values

			mLockVisualTypeToken = _obj.mLockVisualTypeToken;
			// Builds a new GameLock from the source's lock rather than sharing the reference, so
			// the copy and the original each hold their own lock.
			mLockObject = new GameLock( _obj.mLockObject );
		}

		/// <summary>
		/// Reload constructor: copies everything from _obj first, then attaches the manager that
		/// the copy is registered in.
		/// </summary>
		public AdvObjectModLock( AdvSys.ObjectBaseManager _objmgrref, AdvObjectModLock _obj )
			: this( _obj )
		{
			// additional data required for real data object (aka reload)

			mObjectMgrReference = _objmgrref;
		}

		// ##### BEGIN IExtendableObject Implementation #####

		public override AdvSys.ObjectBase CopyMe()
		{
			return new AdvObjectModLock( this );
		}

		// ##### END IExtendableObject Implementation #####
		// ##### BEGIN ObjectBaseExtended Implementation #####

		public override string GetDynTokenBase()
		{
			return mTokenBaseString;
		}

		// ##### END ObjectBaseExtended Implementation #####
		// ##### BEGIN IVolatileObject Implementation #####

		public override void Init( AdvObject _creator, AdvObject _originator, bool _activateflag )
		{
			base.Init( _creator, _originator, _activateflag );
		}

		public override void ResetToTemplateData()
		{
			base.ResetToTemplateData();
		}

		// ##### END IVolatileObject Implementation #####

		// NON INTERFACE CODE

		public void InitModLock( int _processinterval, DestinationType _desttype, string _desttoken, LifetimeType _lifetimetype, int _lifetimevalue, int _actualtimems,
		                         int _keyvalue, int _keygroupid, GameLock.LockState _lockstate )
		{
			SetProcessInterval( _processinterval );
			SetDestination( _desttype, _desttoken );
			SetLifeTime( _lifetimetype, _lifetimevalue, _actualtimems );
			GameLock tLock;
			// If CreateLock returns null, the previous lock stays in place, which is the
			// constructor placeholder or an earlier lock.
			if ( ( tLock = mObjectMgrReference.AdvWorldRef.KeyManager.CreateLock( _keyvalue, _keygroupid, GameLockKey.KeyFormat.SimpleValueFit ) ) != null )
			{
				mLockObject = tLock;
				BLLog.Debug( "LOCK created ! (SimpleFit, Type:" + mLockObject.LockTypeValue + " Value:" + _keyvalue + " ID:" + _keygroupid + ")" );
			}

			// Applied whether or not a new lock was created, so the requested state always lands
			// on whichever lock is current.
			mLockObject.mLockState = _lockstate;
		}

		// BEGIN -- VISUAL & SOUND --

		public override void CreateVisuals()
		{
			// Guards against adding the visual token twice; the flag is set only after
			// base.CreateVisuals has run.
			if ( mVisualsCreated )
			{
				BLLog.Warning( "CreateVisuals: already initialized. (>>" + Token + "<<)" );
				return;
			}

			// create visual Token data to load
			VisualTokens.Add( "TYPE_LOCK_STANDARD" );

			// create and init all standard visuals for this lock modifier
			base.CreateVisuals();

			// remember that visuals are created
			mVisualsCreated = true;
		}

		protected override void DestroyVisuals( bool _onlyUpdate )
		{
			// createtoken could have been set to kill (load) token, so we need to clear it in case of retrigger
			VisualTokens.Remove( "TYPE_LOCK_STANDARD" );

			// call super DestroyVisuals
			base.DestroyVisuals( _onlyUpdate );
		}

		// END -- VISUAL & SOUND --

		public override void ModifyObject( object _object, int _actualtimems, double _frameTime )
		{
		}

		public override void DEBUG_DumpObject( BLLog _parselog )
		{
			base.DEBUG_DumpObject( _parselog );
		}

		public override void DEBUG_AddReferences( AdvSys.AdvReferenceList _reflist )
		{
			base.DEBUG_AddReferences( _reflist );
		}

		// ##### BEGIN SAVEABLE OBJECT #####

		public override AdvSys.ObjectBaseData CreateDataObject( AdvSys.AdvSystemContext _advsyscontext )
		{
			AdvObjectModLockData tData = new AdvObjectModLockData();
			WriteDataObject( _advsyscontext, tData );
			return tData;
		}

		protected override void WriteDataObject( AdvSys.AdvSystemContext _advsyscontext, AdvSys.ObjectBaseData _dataobj )
		{
			base.WriteDataObject( _advsyscontext, _dataobj );

			if ( !( _dataobj is AdvObjectModLockData ) )
			{
				throw ( new Exception( "Wrong parameter type" ) );
			}

			// set pointer value
			AdvObjectModLockData tDataObj = ( AdvObjectModLockData ) _dataobj;
			// Saves a new GameLock built from the live one, so later changes to the live lock do
			// not reach the saved data.
			tDataObj.mLockObject = new GameLock( mLockObject );
			tDataObj.mLockVisualTypeToken = mLockVisualTypeToken;
		}

		public override void RelocateFromDataObject( AdvSys.AdvSystemContext _advsyscontext, AdvSys.ObjectBaseData _dataobj )
		{
			base.RelocateFromDataObject( _advsyscontext, _dataobj );

			if ( !( _dataobj is AdvObjectModLockData ) )
			{
				throw ( new Exception( "Wrong parameter type" ) );
			}

			// set data from Data Object
			AdvObjectModLockData tDataObj = ( AdvObjectModLockData ) _dataobj;
			// The restored lock is likewise built anew from the data object.
			mLockObject = new GameLock( tDataObj.mLockObject );
			mLockVisualTypeToken = tDataObj.mLockVisualTypeToken;
		}

		// ##### END SAVEABLE OBJECT #####
	}
}
