/*
 * Asks the command executive to show an NPC's dialog window. The NPC is stored at construction,
 * the command is tagged NPCShowDialog, and Execute calls NPC_ShowDialog with it.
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
	public class AdvSysComExecObjectNPCShowWindowDialog : AdvSysComExecObj, ObneZa.comexec.IAdvSysComExecObj
    {
        private AdvObjectNPC mNPC;

		public AdvSysComExecObjectNPCShowWindowDialog(AdvObjectNPC _npc)
        {
            this.mObjectType = AdvSysCommandExecutive.ComExecObjectType.NPCShowDialog;
            this.mNPC = _npc;
        }

        public override void Execute()
        {
            this.mComExecReference.NPC_ShowDialog(this.mNPC);
        }
    }
}
