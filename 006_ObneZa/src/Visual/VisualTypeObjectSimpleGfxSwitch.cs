/*
 * Shows one adventure object as two sprites on the item tacker layer: a base sprite and a switch
 * sprite one layer above it. Initialize creates and registers the base sprite, then calls
 * GenerateSwitchGfx, which reads that sprite's layer. Remove takes both sprites out of the visual
 * object manager. SetPos and MoveDelta do nothing, so both sprites keep their start position of
 * (-1,-1). The copy constructor copies the state and tokens but not the sprites, so a copy needs
 * its own Initialize.
 */
using System;

using Phase.NET.Base;
using Phase.NET.Modules;
using Phase.NET.GfxBase;

using ObneZa.AdvSys;
using ObneZa.AdvType;
using ObneZa.AdvObjects;

namespace ObneZa.Visual {
// -----------------------------------------------------------------------------------------------
public class VisualTypeObjectSimpleGfxSwitch:VisualTypeObject {

	/// <summary>
	/// Tokens for the on and off states; both start as "not-set".
	/// </summary>
	protected String mSwitchTokenOn;
	protected String mSwitchTokenOff;
	private Boolean mSwitchState;
	public Boolean SwitchState{get{return mSwitchState;} set{mSwitchState=value;}}
	
	private ISpriteObject mSprite;
	private ISpriteObject mSwitchSprite;
	
	public VisualTypeObjectSimpleGfxSwitch(VisualManagerContext _visualcontext,AdvObjectManager _objmgrref):base(_visualcontext,_objmgrref) {
		mObjectType=TypeObjectType.VisualSimpleGfxSwitch;
		mSprite=null;
		mSwitchSprite=null;
		mSwitchState=false;
		mSwitchTokenOn="not-set";
		mSwitchTokenOff="not-set";
	}
	
	public VisualTypeObjectSimpleGfxSwitch(VisualTypeObjectSimpleGfxSwitch _fromobj):base(_fromobj) {
		mObjectType=TypeObjectType.VisualSimpleGfxSwitch;
		mSwitchState=_fromobj.SwitchState;
		mSwitchTokenOn=_fromobj.mSwitchTokenOn;
		mSwitchTokenOff=_fromobj.mSwitchTokenOff;
		// Sprites are not shared with the source object; they stay null until Initialize runs on
		// this copy.
		mSprite=null;
		mSwitchSprite=null;
	}
	
   public override ObjectBase CopyMe() {
		return(new VisualTypeObjectSimpleGfxSwitch(this));
	}
	
	public void Initialize(String _referencetoken) {
		if(mInitialized) {
			BLLog.Warning("VisualTypeObjectSimpleGfxSwitch.Initialize(): already initialized. ");
			return;
		}
		mSprite=GfxFactory.Instance.CreateSpriteObject();
		mSprite.X=-1;
		mSprite.Y=-1;
		mSprite.Reference=_referencetoken;
		// ReferenceObject must be an AdvObject here, because a failed 'as' cast would be
		// dereferenced.
		mSprite.Layer=(ReferenceObject as AdvObject).GetTackerLayer(GameLayer.ITEM_TACKER);
		VisualContext.ObjMgr.Add(mSprite);
      // Must come after mSprite.Layer is set, because the switch sprite takes its layer from it.
      GenerateSwitchGfx(_referencetoken);
		mInitialized=true;
	}
	
	public override void SetPos(Single _xpos,Single _ypos,Single _zpos) {}
	
   public override void MoveDelta(Single _xpos,Single _ypos,Single _zpos) {}

	public override void Remove() {
		if(!mInitialized) {
			BLLog.Warning("VisualTypeObjectSimpleGfxSwitch.Remove(): was not initialized.");
			return;
		}
		
		VisualContext.ObjMgr.Remove(mSprite);
		mSprite=null;

		VisualContext.ObjMgr.Remove(mSwitchSprite);
		mSwitchSprite=null;
		
		mInitialized=false;
	}

	public void GenerateSwitchGfx(String _referencetoken) {
		Boolean effectstate=SwitchState;

		mSwitchSprite=GfxFactory.Instance.CreateSpriteObject();
		mSwitchSprite.X=-1;
		mSwitchSprite.Y=-1;
		mSwitchSprite.Reference=_referencetoken; 
		// If the base sprite is on layer L, the switch sprite goes on L+1, so it is drawn in front
		// of the base sprite.
		mSwitchSprite.Layer=mSprite.Layer+1;
		VisualContext.ObjMgr.Add(mSwitchSprite);
	}

	/// <summary>
	/// Only the base sprite's reference token is replaced; the switch sprite keeps the token it was
	/// created with.
	/// </summary>
	public void ActivateCollision(String _referencetoken) {
		mSprite.Reference=_referencetoken;
	}
	
	public override void ToggleHighlight(Boolean _onoff) {
		// Highlighting only tints the base sprite: white at alpha 128 (about half opaque) when on,
		// plain white when off.
		if(_onoff) 
			mSprite.Color=ColorHDR.FromBytes(255,255,255,128);
		else
			mSprite.Color=ColorHDR.White;
	}
}
}
