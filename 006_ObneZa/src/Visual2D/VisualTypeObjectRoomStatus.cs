/*
 * Draws a room status box: a box sprite, a room text and a marker that tells a new room from a
 * visited one. Initialize builds the box and the text (the text is added as a child of the box)
 * and places the box. A negative saved coordinate means the position is computed from the screen
 * size. Each Update removes the previous marker, refreshes the room text and adds a new marker.
 * Remove releases all sprites. Box position and marker tokens go through
 * VisualTypeObjectRoomStatusData when saving and loading.
 */
using System;
using Phase.NET.GfxBase;
using Phase.NET.Base;
using ObneZa.Visual;
using ObneZa.AdvSys;
using ObneZa.AdvObjects;
using ObneZa.AdvType;

namespace ObneZa.Visual2D
{
	
/// <summary>
/// Visual text marker to show that the player was on a certain location (game-saved in AdvRoom state flag).
/// </summary>
public class VisualTypeObjectRoomStatus : VisualTypeObject
{
// protected const
	protected const int mMarkerOffset_x = 25;
	/// <summary>
	/// The marker sits these many pixels left of and above the box's corner: a box at (700, 200)
	/// puts the marker at (675, 185).
	/// </summary>
	protected const int mMarkerOffset_y = 15;
	protected const int mTextOffset_x = 10;
	/// <summary>
	/// Assigned as the text object's X/Y before the text is added as a child of the box sprite.
	/// </summary>
	protected const int mTextOffset_y = -10;
	
//
// protected
//
	protected float mBoxPosX; // absolute position; not based on player position
	/// <summary>
	/// A negative value means automatic placement in Initialize; loaded data defaults to -1 for
	/// both coordinates.
	/// </summary>
	protected float mBoxPosY;
	
	/// <summary>
	/// Resource tokens for the marker bitmaps; the constructors set defaults and loading overwrites
	/// them.
	/// </summary>
	protected string mMarkerSeenSpriteToken;
	protected string mMarkerNewSpriteToken;

	protected ISpriteObject mBoxSprite; // gfxToken: container/box bitmap
	protected ISpriteObject mNewSprite; // NEW! marker
	protected ISpriteObject mSeenSprite; // X marker
	protected ITextObject mRoomTextObject;

	

	/// <summary>
	/// Sprites stay null until Initialize. The box position keeps float's default of 0 unless it is
	/// loaded, which places the box at the screen's top-left corner.
	/// </summary>
	public VisualTypeObjectRoomStatus( VisualManagerContext _visualcontext, ObjectBaseManager _objmgrref ) : base(_visualcontext, _objmgrref)
	{
		mObjectType = TypeObjectType.VisualRoomStatus;
		mMarkerSeenSpriteToken = "RES_ICON_STATUS_ROOMSEEN";
		mMarkerNewSpriteToken = "RES_ICON_STATUS_ROOMNEW";
		mBoxSprite = null;
		mNewSprite = null;
		mSeenSprite = null;
		mRoomTextObject = null;
	}
	
	/// <summary>
	/// Only the box position is copied. Sprites are reset, so the copy needs its own Initialize,
	/// and the marker tokens go back to their defaults rather than taking the source's values.
	/// </summary>
	public VisualTypeObjectRoomStatus( VisualTypeObjectRoomStatus _fromobj ) : base(_fromobj)
	{
		mObjectType = TypeObjectType.VisualRoomStatus;
		mMarkerSeenSpriteToken = "RES_ICON_STATUS_ROOMSEEN";
		mMarkerNewSpriteToken = "RES_ICON_STATUS_ROOMNEW";
		this.mBoxPosX = _fromobj.mBoxPosX;
		this.mBoxPosY = _fromobj.mBoxPosY;

		mBoxSprite = null;
		mNewSprite = null;
		mSeenSprite = null;
		
		mRoomTextObject = null;
	}
	
	public override ObjectBase CopyMe()
	{
		return new VisualTypeObjectRoomStatus(this);
	}

	/// <summary>
	/// Only overridden to init mBouxSprite
	/// </summary>
	/// <param name="_refobj"></param>
	/// <param name="_referencetoken"></param>
	public override void Initialize(ObjectBase _refobj, string _referencetoken)
	{
		// A second call is ignored, which keeps the box and text from being added to the object
		// manager twice.
		if(mInitialized)
		{
			BLLog.Warning("VisualTypeObjectRoomStatus.Initialize(): already initialized. ");
			return;
		}

		base.Initialize( _refobj, _referencetoken );
		
		// base.Initialize sets ReferenceObject before this check. For a non-room, mInitialized
		// stays false, so a later Remove only warns.
		if( !(ReferenceObject is AdvObjectRoom) )
		{
			BLLog.Warning("VisualTypeObjectRoomStatus.Initialize():  ReferenceObject is not of type AdvObjectRoom !");
			return;
		}
		
		AdvObjectRoom mAdvRoom = ReferenceObject as AdvObjectRoom;

		// Box bitmap comes from mGfxToken on status layer 1; the text and marker use layer 2 above
		// it.
		mBoxSprite = GfxFactory.Instance.CreateSpriteObject();
		mBoxSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mGfxToken));
		mBoxSprite.Reference = _referencetoken;
		mBoxSprite.Layer = GameLayer.GAME_ROOM_STATUS_1;
		VisualContext.ObjMgr.Add(mBoxSprite);

		// Room Text Short Description
		mRoomTextObject = GfxFactory.Instance.CreateTextObject();
		// Starts as the room's short name; each Update replaces it with the description text.
		mRoomTextObject.Text = VisualContext.TexidMgr.GetTextForToken(mAdvRoom.GetShortName());
		mRoomTextObject.Font = VisualContext.TextMgr.MainFont;
		mRoomTextObject.X = mTextOffset_x;
		mRoomTextObject.Y = mTextOffset_y;
		mRoomTextObject.Layer = GameLayer.GAME_ROOM_STATUS_2;
		
		float posx = mBoxPosX;
		if( mBoxPosX < 0 )
		{
			// Negative X right-aligns the box with a 32-pixel margin: screen width 1024 and sprite
			// width 200 give 792.
			posx = VisualContext.GfxSys.Screen.Width - mBoxSprite.Width - 32;
		} else
		{
			posx = mBoxPosX;
		}
		
		float posy = mBoxPosY;
		if( mBoxPosY < 0)
		{
			// Negative Y centres the box vertically: screen height 768 and sprite height 168 give
			// 300.
			posy = (VisualContext.GfxSys.Screen.Height - mBoxSprite.Height) / 2;
		}
		
		SetPos( posx, posy, 0 );
		
		// Add Text as a *child* of the Bitmap so that it can easily share the position and hide/show change
		mBoxSprite.AddChild(mRoomTextObject);

		mInitialized = true;
	}
	
	public override void Update (double _frameTime)
	{
		if( !(ReferenceObject is AdvObjectRoom) )
		{
			BLLog.Warning("VisualTypeObjectRoomStatus.Update(): Ref is not type AdvObjectRoom ! Obj: <"+Token+"> Ref: <"+ReferenceObject+" >" );
			return;
		}
		
		AdvObjectRoom mAdvRoom = ReferenceObject as AdvObjectRoom;

		// The old marker is removed first, so repeated Update calls keep one marker instead of
		// piling them up.
		RemoveDynamicObjects();
		// Four or more gravestones replace the room's own description with the graveyard text.
		if (mAdvRoom.GravestonePresent >= 4)
		{
		    mRoomTextObject.Text = VisualContext.TexidMgr.GetTextForToken("SYSTEM_TXT_ROOMDESC_GRAVEYARD");
		}
		else
		{
		    mRoomTextObject.Text = VisualContext.TexidMgr.GetTextForToken(mAdvRoom.GetShortDescription());
		}
		// player has been in (at least) the room once already
		if( mAdvRoom.mSeen.GetVisitedCount() > 1 )
		{
			// A visited count above 1 shows the seen marker. Both branches store their sprite in
			// mNewSprite, so RemoveDynamicObjects always finds it.
			mNewSprite = GfxFactory.Instance.CreateSpriteObject();
			mNewSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mMarkerSeenSpriteToken));
			
			// The marker is placed from the box's position at the time of this call.
			mNewSprite.X = mBoxSprite.X - mMarkerOffset_x;
			mNewSprite.Y = mBoxSprite.Y - mMarkerOffset_y;
			mNewSprite.Layer = GameLayer.GAME_ROOM_STATUS_2;

			VisualContext.ObjMgr.Add(mNewSprite);
			mNewSprite.Reference = mBoxSprite.Reference;
		} else if( mAdvRoom.mSeen.GetVisitedCount() < 2 )
		{
			// A count of 0 or 1 shows the new marker; together with the branch above, every count
			// is covered.
			mNewSprite = GfxFactory.Instance.CreateSpriteObject();
			mNewSprite.SetSprite(VisualContext.ResMan.GetBitmap2D(mMarkerNewSpriteToken));
			
			mNewSprite.X = mBoxSprite.X - mMarkerOffset_x;
			mNewSprite.Y = mBoxSprite.Y - mMarkerOffset_y;
			mNewSprite.Layer = GameLayer.GAME_ROOM_STATUS_2;

			VisualContext.ObjMgr.Add(mNewSprite);
			mNewSprite.Reference = mBoxSprite.Reference;
		}		
		
	} // update
	
	/// <summary>
	/// Overridden to relocate box
	/// </summary>
	/// <param name="_xpos"></param>
	/// <param name="_ypos"></param>
	/// <param name="_zpos"></param>
	public override void SetPos(float _xpos, float _ypos, float _zpos)
	{
		// The casts truncate to whole pixels (299.7 becomes 299). Only the box moves, the text
		// follows as its child, and _zpos is ignored.
		mBoxSprite.X = (float)((Int32)(_xpos));
		mBoxSprite.Y = (float)((Int32)(_ypos));
	}
	
	/// <summary>
	/// Only overridden to clean reference
	/// </summary>
	public override void Remove()
	{
		// Without Initialize the sprites are null, so the method returns before touching the
		// object manager.
		if(!mInitialized)
		{
			BLLog.Warning("VisualTypeObjectRoomStatus.Remove(): was not initialized.");
			return;
		}
		
		// Box and text are removed, then the markers, and only then the base references.
		VisualContext.ObjMgr.Remove(mBoxSprite);
		mBoxSprite = null;
		
		VisualContext.ObjMgr.Remove(mRoomTextObject);
		mRoomTextObject = null;
		
		RemoveDynamicObjects();
		
		// remove refs
		base.Remove ();
	}
	
	/// <summary>
	/// removes the dymanicly created objects
	/// </summary>
	public void RemoveDynamicObjects()
	{
		// Null checks let this run on every Update and again in Remove without double removal.
		if( mNewSprite != null )
		{
			VisualContext.ObjMgr.Remove(mNewSprite);
			mNewSprite = null;
		}
		
		if( mSeenSprite != null )
		{
			VisualContext.ObjMgr.Remove(mSeenSprite);
			mSeenSprite = null;
		}
	}
	
	public override ObjectBaseData CreateDataObject(AdvSystemContext _advsyscontext)
	{
		VisualTypeObjectRoomStatusData mData = new VisualTypeObjectRoomStatusData();
		
		WriteDataObject(_advsyscontext, mData);
		
		return mData;
	}
	
	protected override void WriteDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
	{
		base.WriteDataObject(_advsyscontext, _dataobj);		
		
		if(!(_dataobj is VisualTypeObjectRoomStatusData))
		{
			throw new Exception("Wrong parameter type");
		}
		VisualTypeObjectRoomStatusData mData = (VisualTypeObjectRoomStatusData)_dataobj;		
		
		mData.mBoxPosX = mBoxPosX;
		mData.mBoxPosY = mBoxPosY;
		mData.mMarkerNewSpriteToken = mMarkerNewSpriteToken;
		mData.mMarkerSeenSpriteToken = mMarkerSeenSpriteToken;

		return;
	}
	
	
	/// <summary>
	/// Loaded coordinates take effect at the next Initialize, where negative values trigger
	/// automatic placement.
	/// </summary>
	public override void RelocateFromDataObject(AdvSystemContext _advsyscontext, ObjectBaseData _dataobj)
	{
		base.RelocateFromDataObject(_advsyscontext, _dataobj);
		
		if(!(_dataobj is VisualTypeObjectRoomStatusData))
		{
			throw new Exception("Wrong parameter type");
		}
		VisualTypeObjectRoomStatusData mData = (VisualTypeObjectRoomStatusData)_dataobj;		
		
		mBoxPosX = mData.mBoxPosX;
		mBoxPosY = mData.mBoxPosY;
		mMarkerNewSpriteToken = mData.mMarkerNewSpriteToken;
		mMarkerSeenSpriteToken = mData.mMarkerSeenSpriteToken;

		return;
	}	
	
	
} // class
}
