/*
 * Draws a lock icon for an AdvObjectModLock, one layer above that object's tacker visual layer.
 * Initialize checks the type of the reference object, runs the base initialisation, creates and
 * registers the sprite, and then calls Update(0) so the icon is correct at once. On every Update
 * the bitmap is swapped between the locked and unlocked graphics for the lock's key value. The
 * sprite is then centred at 80% of the object's extent from its position. The data class adds
 * nothing to the base visual data.
 */
using System;

using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.AdvObjects;
using ObneZa.Visual;
using ObneZa.libfunc;

namespace ObneZa.Visual2D {
// -----------------------------------------------------------------------------------------------
public class VisualTypeObjectLock:VisualTypeObjectSprite {
 	
   /// <summary>
   /// The lock object being shown; it stays null until Initialize accepts an AdvObjectModLock.
   /// </summary>
   private AdvObjectModLock mObjectRef;
   
   // constructors -------------------------------------------------------------------
   public VisualTypeObjectLock(VisualManagerContext _visualcontext,AdvObjectManager _objmgrref):base(_visualcontext,_objmgrref) {
		mObjectType=TypeObjectType.VisualLock;
		mObjectRef=null;
		mSprite=null;
		mNeedRefreshAlways=true;
	}
	
	public VisualTypeObjectLock(VisualTypeObjectLock _fromobj):base(_fromobj) {
		mObjectType=TypeObjectType.VisualLock;
		// A copy does not keep the lock reference or the sprite, so it must be initialised again.
		mObjectRef=null;
		mSprite=null;
		mNeedRefreshAlways=true;
	}
	
   public override ObjectBase CopyMe() {
		return(new VisualTypeObjectLock(this));
	}
	 
   public override void Initialize(ObjectBase _referenceobject,String _referencetoken) {
		if(mInitialized) {
			BLLog.Warning("VisualTypeObjectLock.Initialize(): already initialized. ");
			return;
		}
		// On a type mismatch the method returns before base initialisation, so the object stays
		// uninitialised and Update and Remove only log warnings.
		if((mObjectRef=_referenceobject as AdvObjectModLock)==null) {
			BLLog.Error("VisualTypeObjectItem.Initialize(): _referenceobject is NOT AdvObjectModLock. ("+_referenceobject+")");
			return;
		}

		base.Initialize(_referenceobject,_referencetoken);
		
		mSprite=GfxFactory.Instance.CreateSpriteObject();
		// The layer is converted to int, incremented and converted back, so the icon sits directly
		// above the object's tacker visual layer.
		mSprite.Layer=(GameLayer)(((int)mObjectRef.GetTackerLayer(GameLayer.TACKERVISUAL))+1);
		mSprite.Reference=_referencetoken;

		VisualContext.ObjMgr.Add(mSprite);
      // The flag is set before Update(0) because Update returns early with a warning while it is
      // false.
      mInitialized=true;
		Update(0);
	}

   // -------------------------------------------------------------------------------------
	public override void Update(Double _frameTime) {
		if(!mInitialized) {
			BLLog.Warning("VisualTypeObjectLock.Update(): was not initialized.");
			return;
		}
		
		base.Update(_frameTime);
		if(mSprite==null) {
			BLLog.Warning("VisualTypeObjectLock.Update(): mSprite not initialized.");
			return;
		}
		
		// The lock state picks which resource getter runs, and both getters are keyed by the same
		// GameKeyValue; the returned resource name is resolved to a bitmap through the resource
		// manager.
		if(mObjectRef.mLockObject.mLockState==GameLock.LockState.Locked) {
			mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(AdvSystem.AdvSysMgr.GetKeyLockedGfxResource(mObjectRef.mLockObject.GameKeyValue)));
		} else {
			mSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(AdvSystem.AdvSysMgr.GetKeyUnLockedGfxResource(mObjectRef.mLockObject.GameKeyValue)));
		}
		
		Position3D<Single> tmppos=mObjectRef.GetPosition3D();
		Position3D<Single> tmpext=mObjectRef.GetExtends();
		// Worked example: position X 100, extent X 200 and sprite width 40 give
		// 100+200-(200/100*20)-20 = 240, so the sprite is centred at pos+0.8*extent; the result is
		// truncated to Int32.
		mSprite.X=(Int32)(tmppos.X+tmpext.X-((tmpext.X/100)*20)-(mSprite.Width/2));
		mSprite.Y=(Int32)(tmppos.Y+tmpext.Y-((tmpext.Y/100)*20)-(mSprite.Height/2));
	}
	
   public override void Remove() {
		if(!mInitialized) {
			BLLog.Warning("VisualTypeObjectLock.Remove(): was not initialized.");
			return;
		}
		
		// The sprite is unregistered before the base removal, and the flag is cleared last so
		// Remove cannot run twice.
		VisualContext.ObjMgr.Remove(mSprite);
		mSprite=null;
		base.Remove();
		mInitialized=false;
	}
	
   // data functions ---------------------------------------------------------------
   public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext) {
		VisualTypeObjectLockData tmpvisobj=new VisualTypeObjectLockData();
      WriteDataObject(_advsyscontext,tmpvisobj);
      return(tmpvisobj); 
	}
	
	protected override void WriteDataObject(AdvSystemContext _advsyscontext,ObjectBaseData _objdata) {
		base.WriteDataObject(_advsyscontext,_objdata);
	}			

   public override void RelocateFromDataObject(AdvSystemContext _advsyscontext,ObjectBaseData _objdata) {
		base.RelocateFromDataObject(_advsyscontext,_objdata);
	}
}

// -----------------------------------------------------------------------------------------------
[Serializable]
public class VisualTypeObjectLockData:VisualTypeObjectData {
   public VisualTypeObjectLockData():base() {
		mObjectType=TypeObjectType.VisualLock;
	}
	
	public VisualTypeObjectLockData(String _token,Boolean _active,Int32 _timeinterval,String _gfxtoken):base(_token,_active,_timeinterval,_gfxtoken) {
		mObjectType=TypeObjectType.VisualLock;
	}
    
   /// <summary>
   /// The manager must be a TypeObjectManager; otherwise the 'as' cast yields null and the next
   /// call throws.
   /// </summary>
   public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference) {
		TypeObjectManager objmgrref=(_mObjectMgrReference as TypeObjectManager);
		return(objmgrref.CreateNewVisualTypeObject(TypeObjectType.VisualLock));
	}
}
}
