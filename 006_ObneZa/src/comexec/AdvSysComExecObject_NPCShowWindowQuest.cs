/*
 * Asks the command executive to show an NPC's quest window. The constructor stores the NPC and
 * tags the command NPCShowQuest, and Execute calls NPC_ShowQuest.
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
	public class AdvSysComExecObjectNPCShowWindowQuest : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvObjectNPC mNPC;

		public AdvSysComExecObjectNPCShowWindowQuest(AdvObjectNPC _npc)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.NPCShowQuest;
            this.mNPC = _npc;
        }

        public override void Execute()
        {
            this.mComExecReference.NPC_ShowQuest(this.mNPC);
        }
    }
}
