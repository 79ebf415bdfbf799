/*
 * Wraps respawning a player figure as a command. The constructor stores the player and tags the
 * command PlayerFigurRespawn. Execute passes the player to PlayerFigurRespawn.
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
    public class AdvSysComExecObjectPlayerFigurRespawn : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvPlayer mPlayer;
        
        public AdvSysComExecObjectPlayerFigurRespawn(AdvPlayer _plr)
        {
			this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.PlayerFigurRespawn;

            this.mPlayer = _plr;
        }

        public override void Execute()
        {
            this.mComExecReference.PlayerFigurRespawn(this.mPlayer);
        }
    }
}
