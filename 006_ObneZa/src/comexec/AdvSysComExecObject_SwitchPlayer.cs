/*
 * Defers switching the player figure. The constructor stores a figure template string and a room
 * token. Execute hands both, unchanged, to SwitchPlayerFigur.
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
    public class AdvSysComExecSwitchPlayer : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public string mFigurTemplate;
        public string mRoomToken;

        public AdvSysComExecSwitchPlayer(string _figurTemplate, string _roomToken)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.SwitchPlayerFigur;
            this.mFigurTemplate = _figurTemplate;
            this.mRoomToken = _roomToken;
        }

        public override void Execute()
        {
            this.mComExecReference.SwitchPlayerFigur(this.mFigurTemplate, this.mRoomToken);
        }
    }
}
