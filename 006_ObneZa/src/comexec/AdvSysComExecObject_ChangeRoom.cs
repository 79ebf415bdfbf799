/*
 * Wraps a room change as a command. Only the target room token is kept, and Execute hands it to
 * the executive's ChangeRoom without checking it.
 */
using System.Xml.Serialization;

using ObneZa.AdvObjects;
using ObneZa.AdvSys;
using ObneZa.libfunc;
using ObneZa.AI;
using ObneZa.midenor;
using ObneZa.combineengine;
using ObneZa.questengine;
using ObneZa.misc;

namespace ObneZa.comexec
{
    public class AdvSysComExecChangeRoom : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public string mRoomToken;

        public AdvSysComExecChangeRoom(string _roomToken)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.ChangeRoom;
            this.mRoomToken = _roomToken;
        }

        public override void Execute()
        {
            this.mComExecReference.ChangeRoom(this.mRoomToken);
        }
    }
}
