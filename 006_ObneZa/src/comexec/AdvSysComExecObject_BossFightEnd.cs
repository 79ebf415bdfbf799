/*
 * Captures the end of a boss fight as a deferred command. The constructor stores the room and
 * whether the player won. Execute passes both, unchanged, to BossFightModeEnd.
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
    public class AdvSysComExecBossFightEND : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObjectRoom mRoom;
        public bool mPlayerWonFight;

        public AdvSysComExecBossFightEND(AdvObjectRoom _room, bool _playerwonfight)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.BossFightEnd;
            this.mRoom = _room;
            this.mPlayerWonFight = _playerwonfight;
        }

        /// <summary>
        /// Both fields are public and are read at this moment, so any change made to them after
        /// construction changes what is sent.
        /// </summary>
        public override void Execute()
        {
            this.mComExecReference.BossFightModeEnd(this.mRoom, this.mPlayerWonFight);
        }
    }
}
