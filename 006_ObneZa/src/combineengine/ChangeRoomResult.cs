/*
 * Sends the player to another room as the outcome of a combination. Execute wraps RoomToken in an
 * AdvSysComExecChangeRoom and hands it to the world's ComExec through QueueAddObject, without
 * looking at the action that triggered it. The XML methods persist RoomToken as a single element
 * after the base data.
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
    public sealed class ChangeRoomResult : CombineResult
    {
        #region Fields

        public string RoomToken;

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only for XmlSerializer
        /// </summary>
        internal ChangeRoomResult()
        {

        }

        public ChangeRoomResult(AdvWorld _worldreference)
            : base(_worldreference)
        {
            mType = CombineResultType.ChangeRoom;
            RoomToken = string.Empty;
        }

        #endregion

        #region Methods

        #endregion

        #region Overrides

        public override bool Execute(CombineActionBase _action)
        {
            // RoomToken is passed on as stored, so the empty token set by the public constructor
            // is not checked here.
            AdvSysComExecChangeRoom lChangeRoom = new AdvSysComExecChangeRoom(RoomToken);
            mWorldRef.ComExec.QueueAddObject(lChangeRoom);
            return true;
        }

        public override void ReadXml(System.Xml.XmlReader reader)
        {
            base.ReadXml(reader);
            RoomToken = reader.ReadElementString("RoomToken");
            // ReadEndElement expects the enclosing end tag directly after RoomToken, which matches
            // what WriteXml produces.
            reader.ReadEndElement();
        }

        public override void WriteXml(System.Xml.XmlWriter writer)
        {
            base.WriteXml(writer);
            writer.WriteElementString("RoomToken", RoomToken);
        }

        public override string ToString()
        {
            return mType.ToString() + " to " + RoomToken;
        }
        #endregion
    }
}
