/*
 * Defers the start of a boss fight. The constructor keeps the room and a script string and tags
 * the command BossFightStart. Execute passes both to the executive's BossFightModeStart.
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
    public class AdvSysComExecBossFightSTART : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        public AdvObjectRoom mRoom;
        /// <summary>
        /// The script string is handed over as given; nothing here checks or parses it.
        /// </summary>
        public string mBossFightScript;

        public AdvSysComExecBossFightSTART(AdvObjectRoom _room, string _script)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.BossFightStart;
            this.mRoom = _room;
            this.mBossFightScript = _script;
        }

        public override void Execute()
        {
            this.mComExecReference.BossFightModeStart(this.mRoom, this.mBossFightScript);
        }
    }
}
