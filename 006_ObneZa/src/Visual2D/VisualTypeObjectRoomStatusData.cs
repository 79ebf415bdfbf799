/*
 * Save record for a room status box: its position and its two marker tokens. The default
 * constructor sets both coordinates to -1, so a record without explicit values gets the automatic,
 * screen-relative placement. Loading goes through the type object manager's factory.
 */
using System;
using ObneZa.Visual;
using ObneZa.AdvSys;
using ObneZa.AdvType;

namespace ObneZa.Visual2D
{
	
[Serializable]
public class VisualTypeObjectRoomStatusData : VisualTypeObjectData
{
	public float mBoxPosX;
	public float mBoxPosY;
	
	public string mMarkerSeenSpriteToken;
	public string mMarkerNewSpriteToken;
	
	public VisualTypeObjectRoomStatusData() : base()
	{
		mObjectType = TypeObjectType.VisualRoomStatus;
		// -1 is negative, so Initialize right-aligns the box and centres it vertically.
		mBoxPosX = -1;
		mBoxPosY = -1;
		mMarkerSeenSpriteToken = "not-set";
		mMarkerNewSpriteToken = "not-set";	
	}
	
	public VisualTypeObjectRoomStatusData( string _token, 
	                                	   bool _active,
	                                       int _timeinterval,
	                                       string _gfxtoken,
											float _posx, 
											float _posy,
											string _markerseentoken,
											string _markernewtoken) : base(_token, _active, _timeinterval, _gfxtoken)
	{
		mObjectType = TypeObjectType.VisualRoomStatus;
		mBoxPosX = _posx;
		mBoxPosY = _posy;
		mMarkerSeenSpriteToken = _markerseentoken;
		mMarkerNewSpriteToken = _markernewtoken;
	}
	
	public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
	{
		TypeObjectManager mgr = _mObjectMgrReference as TypeObjectManager;
		
		// The given manager must be a TypeObjectManager; the created object then takes this
		// record's values through RelocateFromDataObject.
		return mgr.CreateNewVisualTypeObject(TypeObjectType.VisualRoomStatus);
	}
}	
}
