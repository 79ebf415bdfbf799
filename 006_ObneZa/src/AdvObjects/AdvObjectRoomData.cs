/*
 * A serializable snapshot of a room's fields, filled by AdvObjectRoom.WriteDataObject and read
 * back by RelocateFromDataObject. Its defaults, such as the "not-set" warp point token and the
 * empty waypoint and panning objects, match those set by the room's manager constructor.
 */
using System;
using System.Collections.Generic;
using ObneZa.AdvSys;
using ObneZa.libfunc;

namespace ObneZa.AdvObjects
{
    [Serializable]
    public class AdvObjectRoomData : AdvObjectSceneBaseData
    {
        // Room data
        public string mDefaultWarpPoint_Token;

        public int mSize;
        public bool mMarkedSpecial;

        public string mVisObjRoomStatusToken;

        public UMapObject mUMapObject;

        public GameObjectSeen mSeen;

        public int mGavestonePresent;

        // Waypointlists
        public List<AdvObjectList> mWaypointObjectList;
        public PanningInfo mPanningInfo;

        public AdvObjectRoomData()
        {
            mDefaultWarpPoint_Token = "not-set";

            mSize = 0;
            mMarkedSpecial = false;
            mUMapObject = new UMapObject();

            mSeen = new GameObjectSeen();
            mGavestonePresent = 0;

            mWaypointObjectList = new List<AdvObjectList>();
            mPanningInfo = new PanningInfo();
        }
        public override ObjectBase CreateOriginalObject(ObjectBaseManager _mObjectMgrReference)
        {
            // Creates a fresh room bound to the given manager. The room's own fields are loaded
            // later through RelocateFromDataObject.
            return new AdvObjectRoom(_mObjectMgrReference);
        }
    }
}
