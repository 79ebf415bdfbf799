/*
 * One entry of the visual inventory, tied to an AdvObjectItem by Initialize and placed by SetPos.
 * DestroyVisuals removes the icon sprite and text object only when visuals exist and the entry is
 * initialised. Remove destroys visuals before clearing the initialised flag, because
 * DestroyVisuals does nothing once that flag is false.
 */
using System;

using Phase.NET.Base;
using Phase.NET.GfxBase;
using Phase.NET.Modules;

using ObneZa.AdvSys;
using ObneZa.Visual;
using ObneZa.libfunc;
using ObneZa.AdvObjects;

namespace ObneZa.misc {
public class VisualInventoryObjectEntry {
	protected Position2D<int> mPos;
	public Boolean mInitialized;
	public Boolean mVisualsCreated;
	
	protected AdvObjectItem mItemReference;
	private ISpriteObject mIconSprite;
	public ISpriteObject IconSprite {get{return mIconSprite;}}
	
	protected ITextObject mTextObject;

	public VisualInventoryObjectEntry() {
		mInitialized=false;
		mVisualsCreated=false;

		mItemReference=null;
		mIconSprite=null;
		mTextObject=null;
		mPos=new Position2D<int>(-1,-1);
	}
	
	public void Initialize(AdvObjectItem _itemref) {
		mItemReference=_itemref;
		mInitialized=true;
	}
	
	public void Remove(VisualManagerContext _visontxt) {
		// Must run before the flag is cleared, since DestroyVisuals returns early for an
		// uninitialised entry.
		DestroyVisuals(_visontxt);
		mInitialized=false;
	}
	
	/// <summary>
	/// Only the stored position changes; no sprite or text object is moved here.
	/// </summary>
	public void SetPos(int _xpos,int _ypos) {
		mPos.X=_xpos;
		mPos.Y=_ypos;
	}
	
	public void CreateVisuals(VisualManagerContext _visontxt) {
		if(mVisualsCreated) return;
		if(!mInitialized) return;
	}    
	
	public void DestroyVisuals(VisualManagerContext _visontxt) {
		if(!mVisualsCreated) return;
		if(!mInitialized) return;
		
		_visontxt.ObjMgr.Remove(mIconSprite); mIconSprite=null;
		// Both references are cleared after removal so that a later CreateVisuals starts from
		// empty.
		_visontxt.ObjMgr.Remove(mTextObject); mTextObject=null;
      mVisualsCreated=false;
	}
}
}
