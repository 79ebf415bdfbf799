/*
 * Moves an object from its current room into another room directly, without going through ComExec.
 * Execute resolves the object by ObjectToken and then picks the destination. A TargetObjectToken
 * takes precedence and supplies that object's room and RoomPos position; otherwise
 * DestinationRoomToken names the room, and UseDestinationPosition decides whether
 * DestinationPosition is applied. Visuals are destroyed when the object leaves the player's room
 * and created when it lands in it. ReadXml and WriteXml keep a fixed element order, and an
 * unparsable flag or coordinate falls back to a default.
 */
using System.Xml;
using ObneZa.AdvSys;
using ObneZa.comexec;
using ObneZa.AdvObjects;
using ObneZa.AI;
using ObneZa.questengine;
using Phase.NET.Base;
using Phase.NET.Modules;

namespace ObneZa.combineengine
{
    public sealed class MoveObjectResult : CombineResult
    {
        #region Fields

        public string ObjectToken;
        public string DestinationRoomToken;
        /// <summary>
        /// This position is applied only when UseDestinationPosition is true and TargetObjectToken
        /// is empty.
        /// </summary>
        public Position3D<float> DestinationPosition;
        public bool UseDestinationPosition;
        public string TargetObjectToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal MoveObjectResult()
        {

        }

        public MoveObjectResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.MoveObject;
            ObjectToken = string.Empty;
            DestinationRoomToken = string.Empty;
            DestinationPosition = new Position3D<float>();
            UseDestinationPosition = false;
            TargetObjectToken = string.Empty;
        }

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            AdvObject lObject = mWorldRef.AdvObjectMgr.GetAdvObject(ObjectToken);
            if (lObject == null)
                return false;

            // This is the starting value for the position, and the object receives it when the
            // room path runs with UseDestinationPosition set to false.
            Position3D<float> lTargetPosition = new Position3D<float>(float.NegativeInfinity);
            AdvObjectRoom lTargetRoom = null;

            // When TargetObjectToken and DestinationRoomToken are both set, the room token is
            // ignored and the object lands at the target object's position in the target object's
            // room.
            if (!string.IsNullOrEmpty(TargetObjectToken))
            {
                AdvObject lObj = mWorldRef.AdvObjectMgr.GetAdvObject(TargetObjectToken);

                if (lObj == null)
                    return false;

                // The target object's PositionToken is treated as a room token. If it names
                // something that is not an AdvObjectRoom, the cast gives null and the check below
                // stops the move.
                lTargetRoom = mWorldRef.AdvObjectMgr.GetAdvObject(lObj.PositionToken) as AdvObjectRoom;
                lTargetPosition = lObj.RoomPos.Pos;
            }
            else if (!string.IsNullOrEmpty(DestinationRoomToken))
            {
                lTargetRoom = mWorldRef.AdvObjectMgr.GetAdvObject(DestinationRoomToken) as AdvObjectRoom;
                if (this.UseDestinationPosition == true)
                {
                    lTargetPosition = DestinationPosition;
                }
            }
            else
            {
                // Neither a target object nor a destination room was given, so there is nowhere to
                // move the object.
                return false;
            }

            if (lTargetRoom == null)
                return false;

            // Every false return happens before any list or position changes, so a failed Execute
            // leaves the object where it was.
            AdvObjectRoom lCurrentRoom = mWorldRef.AdvObjectMgr.GetAdvObject(lObject.PositionToken) as AdvObjectRoom;
            if(lCurrentRoom == null)
                return false;

            // This compares against the object's old PositionToken, before it is overwritten
            // below, to learn whether the object is leaving the room the player sees.
            if(mWorldRef.ActualPlayer.Figur.PositionToken == lObject.PositionToken)
            {
                // destroy visuals in case that we move the actual plyer room's object into 
                // another room
                lObject.DestroyVisuals();
                lObject.ModifierDestroyVisuals();
            }
            // The removal from the old room's list, the addition to the new one and the
            // PositionToken update happen together, so the room lists and the object's own token
            // agree.
            lCurrentRoom.ObjectListRemove(lObject);
            lTargetRoom.ObjectListAdd(lObject);
            lObject.PositionToken = lTargetRoom.Token;
            lObject.RoomPos.Pos = lTargetPosition;
            // A move within the player's own room matches both checks, so the object's visuals are
            // destroyed and then recreated.
            if (mWorldRef.ActualPlayer.Figur.PositionToken == lTargetRoom.Token)
            {
                lObject.CreateVisuals();
                lObject.ModifierCreateVisuals();
            }

            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            ObjectToken = reader.ReadElementString("ObjectToken");
            DestinationRoomToken = reader.ReadElementString("DestinationRoomToken");
            this.TargetObjectToken = reader.ReadElementString("TargetObjectToken");
            // The flag and the three coordinates fall back to false and float.NegativeInfinity
            // when their text does not parse, but ReadElementString still throws if an element is
            // missing.
            if (!bool.TryParse(reader.ReadElementString("UseDestinationPosition"), out UseDestinationPosition))
            {
                UseDestinationPosition = false;
            }
            float lDestX;
            if(!float.TryParse(reader.ReadElementString("DestinationPositionX"), out lDestX))
            {
                lDestX = float.NegativeInfinity;
            }
            float lDestY;
            if (!float.TryParse(reader.ReadElementString("DestinationPositionY"), out lDestY))
            {
                lDestY = float.NegativeInfinity;
            }
            float lDestZ;
            if (!float.TryParse(reader.ReadElementString("DestinationPositionZ"), out lDestZ))
            {
                lDestZ = float.NegativeInfinity;
            }
            DestinationPosition = new Position3D<float>(lDestX, lDestY, lDestZ);
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("ObjectToken", ObjectToken);
            writer.WriteElementString("DestinationRoomToken", DestinationRoomToken);
            writer.WriteElementString("TargetObjectToken", this.TargetObjectToken);
            writer.WriteElementString("UseDestinationPosition", UseDestinationPosition.ToString());
            writer.WriteElementString("DestinationPositionX", DestinationPosition.X.ToString());
            writer.WriteElementString("DestinationPositionY", DestinationPosition.Y.ToString());
            writer.WriteElementString("DestinationPositionZ", DestinationPosition.Z.ToString());
        }

        public override string ToString()
        {
            return mType.ToString() + " " + ObjectToken;
        }
        #endregion
    }
}
