
/*
 * Pairs a room object with how far that room has been revealed on the map, as one of four states
 * from Hidden to Inside.
 */
namespace ObneZa.AdvSys
{
    public class RoomInfo
    {
        public enum UMapSegmentState
        {
            Hidden,
            NotSeen,
            Seen,
            Inside
        }
        
        public UMapSegmentState mSeenState;

        public ObneZa.AdvObjects.AdvObjectRoom mRoomReference;

        public RoomInfo( UMapSegmentState _state, ObneZa.AdvObjects.AdvObjectRoom _room )
        {
            mSeenState = _state;
            mRoomReference = _room;
        }
        
    }
}
